namespace CalnoVia.Properties
{
    /// <summary>
    /// Checks a value typed for a property; the class is named by the property's definition.
    /// </summary>
    public interface IPropertyValidator
    {
        bool IsValid(string value);
    }
}
