using System.Text;

namespace CalnoVia.Text
{
    /// <summary>
    /// Takes back what was appended to a StringBuilder after the scraper was made.
    /// </summary>
    public class StringBuilderScraper
    {
        private readonly StringBuilder _sb;
        private readonly int _start;

        public StringBuilderScraper(StringBuilder sb)
        {
            _sb = sb;
            _start = sb.Length;
        }

        /// <summary>Returns the text appended since construction and removes it from the builder.</summary>
        public string Scrape()
        {
            string text = _sb.ToString(_start, _sb.Length - _start);
            _sb.Length = _start;
            return text;
        }
    }
}
