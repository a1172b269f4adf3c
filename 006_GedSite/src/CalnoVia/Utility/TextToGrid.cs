using System;
using System.Text;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Makes an HTML table of delimited text: one row a line, one cell a field.
    /// </summary>
    public class TextToGrid
    {
        private static readonly string[] _lineEnds = { "\r\n", "\n", "\r" };

        public char Delimiter { get; set; } = '\t';

        /// <summary>A character that starts (and may end) each line, removed before the split ('\0' for none).</summary>
        public char DataPrefix { get; set; }

        public bool HasHeaderRow { get; set; }

        /// <summary>Attributes of the table, heading cell and data cell elements.</summary>
        public string TableParameters { get; set; } = string.Empty;

        public string HeadingParameters { get; set; } = string.Empty;

        public string CellParameters { get; set; } = string.Empty;

        public bool HasValueDelimiter(string value) => value.IndexOf(Delimiter) != -1;

        public string GetHtml(string value)
        {
            var sb = new StringBuilder(value.Length * 2);
            sb.Append(Tag("table", TableParameters));
            bool heading = HasHeaderRow;
            foreach (var line in value.Split(_lineEnds, StringSplitOptions.RemoveEmptyEntries))
            {
                string row = line;
                if (DataPrefix != '\0')
                {
                    row = row.Trim();
                    row = row.Length > 0 && row[0] == DataPrefix ? row.Substring(1) : row;
                    row = row.Length > 0 && row[row.Length - 1] == DataPrefix ? row.Substring(0, row.Length - 1) : row;
                }
                sb.Append("<tr>");
                foreach (var cell in row.Split(Delimiter))
                {
                    sb.Append(heading ? Tag("th", HeadingParameters) : Tag("td", CellParameters))
                        .Append(cell.Trim())
                        .Append(heading ? "</th>" : "</td>");
                }
                sb.Append("</tr>");
                heading = false;
            }
            return sb.Append("</table>").ToString();
        }

        private static string Tag(string name, string parameters) =>
            string.IsNullOrWhiteSpace(parameters) ? "<" + name + ">" : "<" + name + " " + parameters.Trim() + ">";
    }
}
