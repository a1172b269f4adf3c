namespace CalnoVia.Utility
{
    /// <summary>
    /// The state of a pager while it renders: the current item and page, and the page numbers
    /// around it (the previous of the first page is the first page; the next of the last, the last).
    /// </summary>
    public interface IPager<T>
    {
        T Item { get; }

        int ItemCount { get; }

        int CurrentPage { get; }

        int FirstPage { get; }

        int LastPage { get; }

        int PreviousPage { get; }

        int NextPage { get; }
    }
}
