using System.Text;

namespace CalnoVia.Text
{
    /// <summary>
    /// Adds note references at the end of a sentence: after its punctuation, closing quotes and
    /// parentheses, with no space before them.
    /// </summary>
    public class EndOfSentenceForCitations : EndOfSentence
    {
        public EndOfSentenceForCitations(string clausePunctuation, string sentencePunctuation)
            : base(clausePunctuation, sentencePunctuation)
        {
        }

        public override void AddEndingText(StringBuilder sb, string text)
        {
            TrimEnd(sb);
            sb.Append(text);
        }
    }
}
