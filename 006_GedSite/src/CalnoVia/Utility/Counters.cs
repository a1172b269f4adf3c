/*
 * A string-keyed dictionary whose value is a tally. The comparer given to the constructor decides
 * which keys count as one, and KeyCompareAscending orders entries by key, ignoring case.
 */
using System.Collections.Generic;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Counts how often each key occurs.
    /// </summary>
    public class Counters : Dictionary<string, int>
    {
        public Counters(IEqualityComparer<string> comparer)
            : base(comparer)
        {
        }

        /// <summary>Sorts counts by key.</summary>
        public static Comparison<KeyValuePair<string, int>> KeyCompareAscending { get; } =
            (x, y) => string.Compare(x.Key, y.Key, System.StringComparison.CurrentCultureIgnoreCase);

        public void Inc(string key)
        {
            // A missing key leaves count at 0, so the first Inc of a key stores 1.
            TryGetValue(key, out int count);
            this[key] = count + 1;
        }
    }
}
