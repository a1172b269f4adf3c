using System.Text;
using System.Text.RegularExpressions;

namespace CalnoVia.Html
{
    /// <summary>
    /// Attribute strings and text conversions for HTML and XHTML output.
    /// </summary>
    /// <remarks>
    /// The Get...Attribute methods return <c>name="value" </c>: the value quoted and escaped,
    /// followed by a space, so that several of them can be concatenated inside a start tag.
    /// </remarks>
    public static class HtmlUtility
    {
        private static readonly Regex entityRe = new Regex(@"\G&(#[0-9]+|#[xX][0-9a-fA-F]+|[A-Za-z][A-Za-z0-9]*);", RegexOptions.Compiled);
        private static readonly Regex tagRe = new Regex(@"<[^>]*>", RegexOptions.Compiled);
        private static readonly Regex blankLineRe = new Regex(@"\r?\n[ \t]*\r?\n", RegexOptions.Compiled);

        /// <summary>Gets the attribute string <c>name="value" </c>, the value escaped.</summary>
        public static string GetAttribute(string name, string value)
        {
            var sb = new StringBuilder(name.Length + (value?.Length ?? 0) + 4);
            sb.Append(name).Append("=\"");
            AppendAttributeValue(sb, value);
            return sb.Append("\" ").ToString();
        }

        /// <summary>Gets the class attribute string of the non-empty class names, or an empty string when there are none.</summary>
        public static string GetClassAttribute(params string[] cssClasses)
        {
            string value = JoinClasses(cssClasses);
            return value.Length == 0 ? string.Empty : GetAttribute("class", value);
        }

        /// <summary>Gets the href attribute string.</summary>
        public static string GetHRefAttribute(string href)
        {
            return GetAttribute("href", href);
        }

        /// <summary>Gets the title attribute string of the text without its markup, or an empty string when there is no title.</summary>
        public static string GetTitleAttribute(string title)
        {
            if (string.IsNullOrEmpty(title))
            {
                return string.Empty;
            }

            return GetAttribute("title", tagRe.Replace(title, " ").Trim());
        }

        /// <summary>
        /// Converts plain text to HTML: a lone ampersand or a less-than sign that does not start
        /// a tag is escaped (markup and entities already in the text are kept) and each line
        /// break becomes the break tag.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="breakTag">The break tag, such as <c>&lt;br/&gt;</c>.</param>
        public static string TextToHtml(this string text, string breakTag)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var sb = new StringBuilder(text.Length + 16);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }

                    sb.Append(breakTag);
                }
                else
                {
                    AppendTextChar(sb, text, i);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts plain text to HTML paragraphs: each block of text between blank lines
        /// becomes a paragraph element, and the line breaks within it become break tags.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="paragraphTag">The paragraph element name, such as <c>p</c>.</param>
        /// <param name="isXHtml">Whether the break tags are written as XHTML.</param>
        public static string TextToHtml(this string text, string paragraphTag, bool isXHtml)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            string breakTag = isXHtml ? "<br/>" : "<br>";
            var sb = new StringBuilder(text.Length + 32);
            foreach (string paragraph in blankLineRe.Split(text.Trim()))
            {
                sb.Append('<').Append(paragraphTag).Append('>')
                    .Append(TextToHtml(paragraph.Trim(), breakTag))
                    .Append("</").Append(paragraphTag).Append('>');
            }

            return sb.ToString();
        }

        /// <summary>Joins the non-empty class names with spaces.</summary>
        internal static string JoinClasses(params string[] cssClasses)
        {
            var sb = new StringBuilder();
            foreach (string cssClass in cssClasses)
            {
                if (!string.IsNullOrWhiteSpace(cssClass))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(' ');
                    }

                    sb.Append(cssClass.Trim());
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Appends an attribute value escaped for a double-quoted attribute; entities already
        /// in the value are kept.
        /// </summary>
        internal static void AppendAttributeValue(StringBuilder sb, string value)
        {
            if (value == null)
            {
                return;
            }

            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                switch (c)
                {
                    case '&':
                        sb.Append(entityRe.IsMatch(value, i) ? "&" : "&amp;");
                        break;
                    case '<':
                        sb.Append("&lt;");
                        break;
                    case '>':
                        sb.Append("&gt;");
                        break;
                    case '"':
                        sb.Append("&quot;");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
        }

        private static void AppendTextChar(StringBuilder sb, string text, int i)
        {
            char c = text[i];
            if (c == '&' && !entityRe.IsMatch(text, i))
            {
                sb.Append("&amp;");
            }
            else if (c == '<' && !StartsTag(text, i))
            {
                sb.Append("&lt;");
            }
            else
            {
                sb.Append(c);
            }
        }

        private static bool StartsTag(string text, int i)
        {
            if (i + 1 >= text.Length)
            {
                return false;
            }

            char next = text[i + 1];
            return char.IsLetter(next) || next == '/' || next == '!' || next == '?';
        }
    }
}
