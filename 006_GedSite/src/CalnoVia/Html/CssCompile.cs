using System.Text;

namespace CalnoVia.Html
{
    /// <summary>
    /// Compiles style sheet text for output: comments are removed, lines trimmed, blank lines dropped.
    /// </summary>
    public class CssCompile
    {
        /// <summary>Compiles the style sheet text.</summary>
        /// <param name="css">The style sheet text.</param>
        /// <returns>The compiled text.</returns>
        public string Compile(string css)
        {
            var sb = new StringBuilder(css.Length);
            // '\0' means the scan is outside any string; otherwise it holds the quote character
            // that opened the current string.
            char quote = '\0';
            for (int i = 0; i < css.Length; i++)
            {
                char c = css[i];
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                    else if (c == '\\' && i + 1 < css.Length)
                    {
                        // A backslash and the character after it are both copied, and the escaped
                        // character is never checked against the quote, so \" inside a "..."
                        // string does not end it.
                        sb.Append(c);
                        c = css[++i];
                    }
                }
                else if (c == '"' || c == '\'')
                {
                    quote = c;
                }
                else if (c == '/' && i + 1 < css.Length && css[i + 1] == '*')
                {
                    int end = css.IndexOf("*/", i + 2, System.StringComparison.Ordinal);
                    i = end < 0 ? css.Length : end + 1;
                    continue;
                }

                sb.Append(c);
            }

            var result = new StringBuilder(sb.Length);
            // Splitting on '\n' alone still handles "\r\n", because Trim removes the trailing
            // '\r'. Every kept line, the last one included, ends in '\n', and text made only of
            // comments and blanks yields "".
            foreach (string line in sb.ToString().Split('\n'))
            {
                string trimmed = line.Trim();
                if (trimmed.Length > 0)
                {
                    result.Append(trimmed).Append('\n');
                }
            }

            return result.ToString();
        }
    }
}
