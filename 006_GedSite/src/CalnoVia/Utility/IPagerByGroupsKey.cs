namespace CalnoVia.Utility
{
    /// <summary>
    /// An item that <see cref="PagerByGroups{T}"/> groups by its key.
    /// </summary>
    public interface IPagerByGroupsKey
    {
        string GroupKey { get; }
    }
}
