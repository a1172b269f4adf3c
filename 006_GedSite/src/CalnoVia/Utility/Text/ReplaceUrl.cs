/*
 * Rewrites the URLs in HTML text by passing each one to a replacer delegate, and leaves tags and
 * the text inside anchor elements as they are. ReplaceUrls walks the text as a text segment
 * followed by a tag, again and again, and applies the URL pattern only to segments outside an open
 * anchor. A flag set by an opening a tag and cleared by its closing tag tracks that state.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace CalnoVia.Text
{
    /// <summary>
    /// Finds the URLs in HTML text, outside tags and existing links, and replaces them.
    /// </summary>
    public static class ReplaceUrl
    {
        private static readonly Regex _reUrl = new Regex(@"\b(?:https?|ftp)://[^\s<>""']+", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private const string kTrailingPunctuation = ".,;:!?)";

        public static string ReplaceUrls(string text, UrlReplacer replacer)
        {
            // Null, empty text, or text without "://" cannot hold a match, so it comes back
            // unchanged.
            if (string.IsNullOrEmpty(text) || text.IndexOf("://", System.StringComparison.Ordinal) == -1)
            {
                return text;
            }

            var sb = new StringBuilder(text.Length + 128);
            bool inLink = false;
            int position = 0;
            while (position < text.Length)
            {
                int tagStart = text.IndexOf('<', position);
                int end = tagStart == -1 ? text.Length : tagStart;
                string segment = text.Substring(position, end - position);
                sb.Append(inLink ? segment : _reUrl.Replace(segment, m => Replace(m.Value, replacer)));
                if (tagStart == -1)
                {
                    break;
                }

                int tagEnd = text.IndexOf('>', tagStart);
                // A '<' with no closing '>' takes the rest of the text as the tag, which ends the
                // loop.
                tagEnd = tagEnd == -1 ? text.Length - 1 : tagEnd;
                string tag = text.Substring(tagStart, tagEnd - tagStart + 1);
                if (Regex.IsMatch(tag, @"^<a[\s>]", RegexOptions.IgnoreCase))
                {
                    inLink = true;
                }
                else if (Regex.IsMatch(tag, @"^</a\s*>", RegexOptions.IgnoreCase))
                {
                    inLink = false;
                }
                sb.Append(tag);
                position = tagEnd + 1;
            }
            return sb.ToString();
        }

        private static string Replace(string url, UrlReplacer replacer)
        {
            int length = url.Length;
            while (length > 0 && kTrailingPunctuation.IndexOf(url[length - 1]) != -1)
            {
                length--;
            }
            return replacer(url.Substring(0, length)) + url.Substring(length);
        }
    }
}
