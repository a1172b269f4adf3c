/*
 * Finds characters and strings in a StringBuilder, appends a character on a condition, and tests
 * its start, all by reading its characters in place rather than turning it into a string first.
 * Both searches return -1 when nothing matches.
 */
using System.Text;

namespace CalnoVia.Text
{
    /// <summary>
    /// Extensions to System.Text.StringBuilder.
    /// </summary>
    public static class StringBuilderExtensions
    {
        public static int IndexOf(this StringBuilder sb, char value)
        {
            for (int i = 0; i < sb.Length; i++)
            {
                if (sb[i] == value)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int IndexOf(this StringBuilder sb, string value, int startIndex, bool ignoreCase)
        {
            // The bound stops where the value could no longer fit. An empty value matches at
            // startIndex when startIndex is at most the length.
            for (int i = startIndex; i <= sb.Length - value.Length; i++)
            {
                int j = 0;
                // With ignoreCase, characters that differ are compared again after invariant
                // upper-casing, so 'a' matches 'A'.
                while (j < value.Length && (sb[i + j] == value[j] || (ignoreCase && char.ToUpperInvariant(sb[i + j]) == char.ToUpperInvariant(value[j]))))
                {
                    j++;
                }
                if (j == value.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Appends the (signal) character unless the builder is empty or already ends with it.</summary>
        public static StringBuilder ConditionalAppend(this StringBuilder sb, char c)
        {
            // An empty builder stays empty, so the character is never added first, and it is not
            // doubled.
            if (sb.Length > 0 && sb[sb.Length - 1] != c)
            {
                sb.Append(c);
            }
            return sb;
        }

        /// <summary>Whether the builder's text starts with the value (ordinal).</summary>
        public static bool StartsWith(this StringBuilder sb, string value)
        {
            if (sb.Length < value.Length)
            {
                return false;
            }
            for (int i = 0; i < value.Length; i++)
            {
                if (sb[i] != value[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
