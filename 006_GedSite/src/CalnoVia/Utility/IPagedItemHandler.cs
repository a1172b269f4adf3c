using System.Collections.Generic;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Renders the pages and items that a pager hands it. A page's first and last items are zero-based indexes into the collection.
    /// </summary>
    public interface IPagedItemHandler<T>
    {
        /// <summary>The most items on a page.</summary>
        int ItemsPerPage { get; }

        /// <summary>A new group starts on a new page when fewer than this many places are left.</summary>
        int Reserve { get; }

        void CollectionStart(IPager<T> pager, IEnumerable<T> collection);

        void CollectionEnd(IPager<T> pager, IEnumerable<T> collection);

        void PageStart(IPager<T> pager, IEnumerable<T> collection, int pageNumber, int firstItem, int lastItem);

        void PageEnd(IPager<T> pager, IEnumerable<T> collection, int pageNumber, int firstItem, int lastItem);

        void RenderItem(IPager<T> pager, IEnumerable<T> collection, T item);
    }
}
