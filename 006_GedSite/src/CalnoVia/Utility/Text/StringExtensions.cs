using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace CalnoVia.Text
{
    /// <summary>
    /// Extensions to System.String used throughout the publisher.
    /// </summary>
    public static class StringExtensions
    {
        private const char kEscape = '\\';

        private static readonly Regex _reHtmlTag = new Regex(@"<[^<>]*>", RegexOptions.Compiled);

        private static readonly Regex _reLineManagement = new Regex(
            @"<\s*/?\s*(br|p|div|li|ul|ol|dl|dt|dd|table|tr|td|th|h[1-6]|blockquote|pre|hr)\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        #region tests

        public static bool IsNullOrEmpty(this string s) => string.IsNullOrEmpty(s);

        public static bool IsNotNullOrEmpty(this string s) => !string.IsNullOrEmpty(s);

        public static bool EqualsIgnoreCase(this string s, string value) => string.Equals(s, value, StringComparison.OrdinalIgnoreCase);

        public static bool StartsWithIgnoreCase(this string s, string value) => s != null && value != null && s.StartsWith(value, StringComparison.OrdinalIgnoreCase);

        public static bool EndsWithIgnoreCase(this string s, string value) => s != null && value != null && s.EndsWith(value, StringComparison.OrdinalIgnoreCase);

        public static bool ContainsIgnoreCase(this string s, string value) => s.IndexOfIgnoreCase(value) != -1;

        /// <summary>True if the collection holds the value, letter case aside.</summary>
        public static bool ContainsIgnoreCase(this IEnumerable<string> values, string value)
        {
            foreach (var item in values)
            {
                if (string.Equals(item, value, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public static int IndexOfIgnoreCase(this string s, string value) => s == null || value == null ? -1 : s.IndexOf(value, StringComparison.OrdinalIgnoreCase);

        /// <summary>True if the text, trailing white space aside, already ends with the suffix (also trimmed).</summary>
        public static bool EndsWithIgnoreSpace(this string s, string suffix)
        {
            string value = suffix.Trim();
            return s.TrimEnd().EndsWith(value, StringComparison.Ordinal);
        }

        /// <summary>Ordinal comparison, as used for zero-padded version strings ("002.001.002").</summary>
        public static bool LessThan(this string s, string value) => string.CompareOrdinal(s, value) < 0;

        public static bool IsAllDigits(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }
            foreach (char c in s)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>True for a path that is neither rooted nor a URL.</summary>
        public static bool IsRelativePath(this string path) => !string.IsNullOrEmpty(path) && !Path.IsPathRooted(path) && path.IndexOf("://", StringComparison.Ordinal) == -1;

        /// <summary>True if the text holds HTML tags that break lines (br, p, div, lists, tables, headings).</summary>
        public static bool HasLineManagementHtml(this string s) => s != null && _reLineManagement.IsMatch(s);

        #endregion

        #region splitting

        /// <summary>
        /// Splits the text at the first separator. Returns the parts before and after it and the
        /// number of parts found (0 for empty text, 1 if there is no separator, else 2).
        /// </summary>
        public static (string, string, int) SplitAt(this string s, string separator)
        {
            if (string.IsNullOrEmpty(s))
            {
                return (string.Empty, string.Empty, 0);
            }
            int index = s.IndexOf(separator, StringComparison.Ordinal);
            return index == -1 ? (s, string.Empty, 1) : (s.Substring(0, index), s.Substring(index + separator.Length), 2);
        }

        public static (string, string, int) SplitAt(this string s, char separator) => s.SplitAt(separator, '\0');

        /// <summary>
        /// Splits the text at the first separator that is not preceded by the escape character.
        /// The parts keep their escapes (see <see cref="RemoveEscapes"/>).
        /// </summary>
        public static (string, string, int) SplitAt(this string s, char separator, char escape)
        {
            if (string.IsNullOrEmpty(s))
            {
                return (string.Empty, string.Empty, 0);
            }
            int index = escape == '\0' ? s.IndexOf(separator) : s.IndexOfNonEscaped(separator, 0, escape);
            return index == -1 ? (s, string.Empty, 1) : (s.Substring(0, index), s.Substring(index + 1), 2);
        }

        public static (string Before, string After) SplitOnceAt(this string s, char separator, char escape)
        {
            var (before, after, _) = s.SplitAt(separator, escape);
            return (before, after);
        }

        public static void SplitOnceAt(this string s, out string before, out string after, char separator = ' ')
        {
            (before, after, _) = s.SplitAt(separator, '\0');
        }

        public static void SplitOnceAt(this string s, out string before, out string after, string separator)
        {
            (before, after, _) = s.SplitAt(separator);
        }

        /// <summary>Index of the first occurrence of the character that is not escaped by a backslash.</summary>
        public static int IndexOfNonEscaped(this string s, char value, int startIndex) => s.IndexOfNonEscaped(value, startIndex, kEscape);

        private static int IndexOfNonEscaped(this string s, char value, int startIndex, char escape)
        {
            for (int i = startIndex; i < s.Length; i++)
            {
                char c = s[i];
                if (c == escape)
                {
                    i++;
                }
                else if (c == value)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Removes backslash escapes from the start index on: "a\:b" becomes "a:b", "\\" becomes "\".</summary>
        public static string RemoveEscapes(this string s, int startIndex = 0)
        {
            if (string.IsNullOrEmpty(s) || s.IndexOf(kEscape, startIndex) == -1)
            {
                return s;
            }
            var sb = new System.Text.StringBuilder(s.Length);
            sb.Append(s, 0, startIndex);
            for (int i = startIndex; i < s.Length; i++)
            {
                if (s[i] == kEscape && i + 1 < s.Length)
                {
                    i++;
                }
                sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>Removes a pair of enclosing quote characters, if the text has both.</summary>
        public static string RemoveQuotes(this string s, char quote)
        {
            if (s != null && s.Length >= 2 && s[0] == quote && s[s.Length - 1] == quote)
            {
                return s.Substring(1, s.Length - 2);
            }
            return s;
        }

        public static string RemovePrefix(this string s, string prefix) => s.StartsWithIgnoreCase(prefix) ? s.Substring(prefix.Length) : s;

        public static string RemoveSuffix(this string s, string suffix) => s.EndsWithIgnoreCase(suffix) ? s.Substring(0, s.Length - suffix.Length) : s;

        public static string SubstringOrEmpty(this string s, int startIndex) => s == null || startIndex >= s.Length ? string.Empty : s.Substring(startIndex);

        public static string GetFirstWord(this string s)
        {
            s = s.TrimStart();
            int index = 0;
            while (index < s.Length && !char.IsWhiteSpace(s[index]))
            {
                index++;
            }
            return s.Substring(0, index);
        }

        public static string GetFirstLine(this string s)
        {
            int index = s.IndexOfAny(new[] { '\r', '\n' });
            return index == -1 ? s : s.Substring(0, index);
        }

        /// <summary>The zero-based number of the first line that starts with the value, or -1.</summary>
        public static int LineThatStartsWith(this string s, string value)
        {
            int line = 0;
            foreach (var text in s.ReadLines())
            {
                if (text.StartsWith(value, StringComparison.Ordinal))
                {
                    return line;
                }
                line++;
            }
            return -1;
        }

        public static IEnumerable<string> ReadLines(this string s)
        {
            using var reader = new StringReader(s);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                yield return line;
            }
        }

        /// <summary>The enum value whose name matches the text (case ignored), else the enum's default value.</summary>
        public static T ToEnum<T>(this string s) where T : struct, Enum => Enum.TryParse(s, true, out T value) ? value : default;

        #endregion

        #region changing

        public static string CapitalizeFirstLetter(this string s)
        {
            if (string.IsNullOrEmpty(s) || !char.IsLower(s[0]))
            {
                return s;
            }
            return char.ToUpper(s[0], CultureInfo.CurrentCulture) + s.Substring(1);
        }

        public static string Capitalize(this string s) => s.CapitalizeFirstLetter();

        public static string LowercaseFirstNonSpace(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            int index = 0;
            while (index < s.Length && char.IsWhiteSpace(s[index]))
            {
                index++;
            }
            if (index == s.Length || !char.IsUpper(s[index]))
            {
                return s;
            }
            return s.Substring(0, index) + char.ToLower(s[index], CultureInfo.CurrentCulture) + s.Substring(index + 1);
        }

        /// <summary>Appends the (signal) character unless the text is empty or already ends with it.</summary>
        public static string ConditionalAppend(this string s, char c)
        {
            if (string.IsNullOrEmpty(s) || s[s.Length - 1] == c)
            {
                return s;
            }
            return s + c;
        }

        public static string AppendWithDelimiter(this string s, char delimiter, string value) => string.IsNullOrEmpty(s) ? value : s + delimiter + value;

        public static string RemoveHtmlTags(this string s) => string.IsNullOrEmpty(s) ? s : _reHtmlTag.Replace(s, string.Empty);

        /// <summary>Converts &lt;&lt; and &gt;&gt; to typographic double quotes.</summary>
        public static string ReplaceDoubleAngles(this string s)
        {
            if (string.IsNullOrEmpty(s) || (s.IndexOf("<<", StringComparison.Ordinal) == -1 && s.IndexOf(">>", StringComparison.Ordinal) == -1))
            {
                return s;
            }
            return s.Replace("<<", "\u201C").Replace(">>", "\u201D");
        }

        #endregion
    }
}
