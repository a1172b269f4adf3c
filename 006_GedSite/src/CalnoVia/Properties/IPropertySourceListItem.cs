namespace CalnoVia.Properties
{
    /// <summary>
    /// One entry of a list that a property's value is chosen from: the value stored, and the text shown.
    /// </summary>
    public interface IPropertySourceListItem
    {
        string Key { get; }

        string Name { get; }
    }
}
