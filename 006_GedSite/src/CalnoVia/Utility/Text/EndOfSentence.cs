using System.Text;

namespace CalnoVia.Text
{
    /// <summary>
    /// Adds the ending text (a period) to a sentence that is being built, and removes the signal
    /// characters that mark its parts. The signal characters are:
    /// '\u0002' ... '\u0001' around inline note references, which stay after the ending punctuation;
    /// '\u0003' after a link, name or exhibit, and '\u0004' after a parenthetical note: the ending
    /// text is never moved into what they close.
    /// Ending text "\0" adds nothing (the sentence already has its punctuation).
    /// </summary>
    public class EndOfSentence
    {
        public enum PeriodPosition
        {
            /// <summary>The period goes inside a closing quote or parenthesis.</summary>
            Before,

            /// <summary>The period goes after a closing quote or parenthesis.</summary>
            After,
        }

        public const char ReferencesEnd = '\u0001';
        public const char ReferencesStart = '\u0002';
        public const char ItemEnd = '\u0003';
        public const char NoteEnd = '\u0004';

        private const string kNothing = "\0";

        private readonly string _clausePunctuation;

        public EndOfSentence(string clausePunctuation, string sentencePunctuation)
        {
            _clausePunctuation = clausePunctuation ?? string.Empty;
            EndingPunctuation = sentencePunctuation ?? string.Empty;
        }

        /// <summary>The characters that end a sentence.</summary>
        public string EndingPunctuation { get; }

        public PeriodPosition PeriodAndParen { get; set; }

        public PeriodPosition PeriodAndQuote { get; set; }

        /// <summary>
        /// Adds the text at the end of the sentence: before trailing note references and (as set)
        /// before a closing quote or parenthesis. Ending punctuation replaces trailing clause
        /// punctuation and is not doubled.
        /// </summary>
        public virtual void AddEndingText(StringBuilder sb, string text)
        {
            TrimEnd(sb);
            if (string.IsNullOrEmpty(text) || text == kNothing)
            {
                return;
            }

            int position = sb.Length;
            while (position > 0 && sb[position - 1] == ReferencesEnd)
            {
                int start = LastIndexOf(sb, ReferencesStart, position - 1);
                if (start == -1)
                {
                    break;
                }
                position = start;
            }
            while (position > 0 && IsClosing(sb[position - 1]))
            {
                position--;
            }

            if (IsIn(EndingPunctuation, text[0]) && position > 0)
            {
                char last = sb[position - 1];
                if (IsIn(EndingPunctuation, last))
                {
                    return;
                }
                if (IsIn(_clausePunctuation, last))
                {
                    sb.Remove(--position, 1);
                }
            }
            sb.Insert(position, text);
        }

        private bool IsClosing(char c)
        {
            if (c == ')')
            {
                return PeriodAndParen == PeriodPosition.Before;
            }
            if (c == '"' || c == '\u201D' || c == '\u00BB')
            {
                return PeriodAndQuote == PeriodPosition.Before;
            }
            return false;
        }

        protected static void TrimEnd(StringBuilder sb)
        {
            int length = sb.Length;
            while (length > 0 && char.IsWhiteSpace(sb[length - 1]))
            {
                length--;
            }
            sb.Length = length;
        }

        private static bool IsIn(string characters, char c) => c != '\0' && characters.IndexOf(c) != -1;

        private static int LastIndexOf(StringBuilder sb, char c, int before)
        {
            for (int i = before - 1; i >= 0; i--)
            {
                if (sb[i] == c)
                {
                    return i;
                }
            }
            return -1;
        }

        public static string? RemoveSignalCharacters(string text, int startIndex = 0, bool removeReferences = false, bool removeLowBinary = false)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var sb = new StringBuilder(text);
            RemoveSignalCharacters(sb, startIndex, removeReferences, removeLowBinary);
            return sb.ToString();
        }

        /// <summary>
        /// Removes the signal characters from the start index on; with removeReferences also the
        /// note references they enclose, with removeLowBinary every control character but tab and
        /// line ends.
        /// </summary>
        public static void RemoveSignalCharacters(StringBuilder sb, int startIndex, bool removeReferences, bool removeLowBinary)
        {
            int write = startIndex;
            int depth = 0;
            for (int read = startIndex; read < sb.Length; read++)
            {
                char c = sb[read];
                if (c == ReferencesStart && removeReferences)
                {
                    depth++;
                }
                else if (c == ReferencesEnd && depth > 0)
                {
                    depth--;
                }
                else if (depth == 0 && c > NoteEnd && (!removeLowBinary || c >= ' ' || c == '\t' || c == '\r' || c == '\n'))
                {
                    sb[write++] = c;
                }
            }
            sb.Length = write;
        }
    }
}
