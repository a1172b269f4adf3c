using System.Globalization;
using System.Text;

namespace CalnoVia.Text
{
    /// <summary>
    /// Tidies the start of a sentence: optionally removes leading white space and capitalizes the
    /// first visible letter, skipping HTML tags, entities, signal characters and opening punctuation.
    /// </summary>
    public class StartOfSentence
    {
        private readonly bool _removeLeadingWhitespace;

        public StartOfSentence(bool removeLeadingWhitespace)
        {
            _removeLeadingWhitespace = removeLeadingWhitespace;
        }

        public bool CapitalizeFirstLetter { get; set; } = true;

        public void AdjustSentenceStart(StringBuilder sb)
        {
            if (_removeLeadingWhitespace)
            {
                int count = 0;
                while (count < sb.Length && char.IsWhiteSpace(sb[count]))
                {
                    count++;
                }
                sb.Remove(0, count);
            }

            if (!CapitalizeFirstLetter)
            {
                return;
            }

            for (int i = 0; i < sb.Length; i++)
            {
                char c = sb[i];
                if (c == '<' || c == '&')
                {
                    i = SkipMarkup(sb, i, c == '<' ? '>' : ';');
                }
                else if (char.IsLetter(c))
                {
                    sb[i] = char.ToUpper(c, CultureInfo.CurrentCulture);
                    return;
                }
                else if (char.IsDigit(c))
                {
                    return;
                }
            }
        }

        /// <summary>Returns the index of the end of a tag or entity, or the start index if there is no end.</summary>
        private static int SkipMarkup(StringBuilder sb, int start, char end)
        {
            for (int i = start + 1; i < sb.Length; i++)
            {
                if (sb[i] == end)
                {
                    return i;
                }
                if (end == ';' && !char.IsLetterOrDigit(sb[i]) && sb[i] != '#')
                {
                    break;
                }
            }
            return start;
        }
    }
}
