/*
 * Splits a list into page ranges that keep items with the same group key together as far as the
 * reserve allows, then drives the handler through them. RenderCollection builds every range with
 * GetPages first, so LastPage and NextPage are known while rendering. It then calls
 * CollectionStart, then for each page PageStart, RenderItem for each item, and PageEnd, and ends
 * with CollectionEnd. Item and CurrentPage are set before the matching handler calls, so the
 * handler can read them back from the pager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Splits a sorted collection into pages of at most <see cref="IPagedItemHandler{T}.ItemsPerPage"/>
    /// items, starting a group (items with the same key, in the culture's case-insensitive comparison)
    /// on a new page when fewer than <see cref="IPagedItemHandler{T}.Reserve"/> places are left, and
    /// hands the pages and items to the handler.
    /// </summary>
    public class PagerByGroups<T> : IPager<T> where T : IPagerByGroupsKey
    {
        private readonly List<T> _items;
        private readonly IPagedItemHandler<T> _handler;
        private readonly CultureInfo _culture;
        private List<(int First, int Last)> _pages = new();

        public PagerByGroups(IEnumerable<T> collection, IPagedItemHandler<T> handler, CultureInfo culture)
        {
            _items = collection.ToList();
            _handler = handler;
            _culture = culture ?? CultureInfo.CurrentCulture;
        }

        public T Item { get; private set; }

        public int ItemCount => _items.Count;

        public int CurrentPage { get; private set; }

        public int FirstPage => 1;

        public int LastPage => _pages.Count;

        public int PreviousPage => Math.Max(FirstPage, CurrentPage - 1);

        public int NextPage => Math.Min(LastPage, CurrentPage + 1);

        public void RenderCollection()
        {
            _pages = GetPages();
            _handler.CollectionStart(this, _items);
            foreach (var (first, last) in _pages)
            {
                CurrentPage++;
                Item = _items[first];
                _handler.PageStart(this, _items, CurrentPage, first, last);
                for (int i = first; i <= last; i++)
                {
                    Item = _items[i];
                    _handler.RenderItem(this, _items, Item);
                }
                _handler.PageEnd(this, _items, CurrentPage, first, last);
            }
            _handler.CollectionEnd(this, _items);
        }

        private List<(int First, int Last)> GetPages()
        {
            // A zero or negative ItemsPerPage means no limit, and then all items go on one page.
            int perPage = _handler.ItemsPerPage > 0 ? _handler.ItemsPerPage : int.MaxValue;
            int reserve = Math.Max(0, _handler.Reserve);
            var pages = new List<(int First, int Last)>();
            int start = 0;
            for (int i = 0; i < _items.Count; i++)
            {
                int count = i - start;
                // The first item never starts a group, and keys compare case-insensitively by the
                // given culture, or the current one when none is given.
                bool newGroup = i > 0 && string.Compare(_items[i].GroupKey, _items[i - 1].GroupKey, _culture, CompareOptions.IgnoreCase) != 0;
                // A page closes when it is full, or when a new group starts with fewer than
                // reserve places left; count > 0 keeps pages from being empty. Example: with 10
                // per page and reserve 3, a group starting at count 8 closes the page (8 > 7), and
                // one starting at count 7 does not.
                if (count == perPage || (newGroup && count > 0 && count > perPage - reserve))
                {
                    pages.Add((start, i - 1));
                    start = i;
                }
            }
            // Adds the last open range. With no items there are no pages, LastPage is 0, and only
            // CollectionStart and CollectionEnd run.
            if (start < _items.Count)
            {
                pages.Add((start, _items.Count - 1));
            }
            return pages;
        }
    }
}
