using System.Text;

namespace CalnoVia.Text
{
    /// <summary>
    /// Adds exhibits after the end of a sentence, separated from it by one space.
    /// </summary>
    public class EndOfSentenceForExhibits : EndOfSentence
    {
        public EndOfSentenceForExhibits(string clausePunctuation, string sentencePunctuation)
            : base(clausePunctuation, sentencePunctuation)
        {
        }

        public override void AddEndingText(StringBuilder sb, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            TrimEnd(sb);
            if (sb.Length > 0)
            {
                sb.Append(' ');
            }
            sb.Append(text);
        }
    }
}
