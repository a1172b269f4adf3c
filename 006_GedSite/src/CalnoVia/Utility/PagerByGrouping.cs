using System.Collections.Generic;
using System.Linq;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Pages whose numbers are the keys of a grouping, in the order of their numbers.
    /// </summary>
    public class PagerByGrouping<T>
    {
        private readonly List<int> _numbers;

        public PagerByGrouping(IEnumerable<IGrouping<int, T>> groupings)
        {
            Pages = groupings.OrderBy(g => g.Key).ToList();
            _numbers = Pages.Select(g => g.Key).ToList();
        }

        public IReadOnlyList<IGrouping<int, T>> Pages { get; }

        public int Count => Pages.Count;

        public int FirstPage => _numbers[0];

        public int LastPage => _numbers[_numbers.Count - 1];

        /// <summary>The number of the page before the given one; the first page for the first.</summary>
        public int PreviousPage(int page)
        {
            int index = _numbers.IndexOf(page);
            return index > 0 ? _numbers[index - 1] : FirstPage;
        }

        /// <summary>The number of the page after the given one; the last page for the last.</summary>
        public int NextPage(int page)
        {
            int index = _numbers.IndexOf(page);
            return index >= 0 && index < _numbers.Count - 1 ? _numbers[index + 1] : LastPage;
        }
    }
}
