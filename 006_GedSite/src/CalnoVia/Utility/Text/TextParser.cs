using System;

namespace CalnoVia.Text
{
    /// <summary>
    /// Walks through a string one position at a time. Peeking beyond the end gives '\0'.
    /// </summary>
    public class TextParser
    {
        private string _text;

        public TextParser() : this(string.Empty)
        {
        }

        public TextParser(string text)
        {
            Reset(text);
        }

        public int Position { get; private set; }

        public int Length => _text.Length;

        public int Remaining => _text.Length - Position;

        public bool EndOfText => Position >= _text.Length;

        public void Reset(string text)
        {
            _text = text ?? string.Empty;
            Position = 0;
        }

        public char Peek(int ahead = 0)
        {
            int position = Position + ahead;
            return position >= 0 && position < _text.Length ? _text[position] : '\0';
        }

        public void MoveAhead(int count = 1)
        {
            Position = Math.Min(Position + count, _text.Length);
        }

        /// <summary>Moves to the next occurrence of any of the characters, or to the end.</summary>
        public void MoveTo(char[] chars)
        {
            int index = _text.IndexOfAny(chars, Position);
            Position = index == -1 ? _text.Length : index;
        }

        /// <summary>Moves to the next occurrence of the text, or to the end.</summary>
        public void MoveTo(string text, bool ignoreCase)
        {
            int index = _text.IndexOf(text, Position, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
            Position = index == -1 ? _text.Length : index;
        }

        public void MovePastWhitespace()
        {
            while (!EndOfText && char.IsWhiteSpace(_text[Position]))
            {
                Position++;
            }
        }

        /// <summary>Returns the text up to the delimiter (or the end), trailing white space removed, and stops at the delimiter.</summary>
        public string GetToken(char delimiter)
        {
            int start = Position;
            while (!EndOfText && _text[Position] != delimiter)
            {
                Position++;
            }
            return _text.Substring(start, Position - start).TrimEnd();
        }

        public string Substring(int start) => _text.Substring(start);

        public string Substring(int start, int length) => _text.Substring(start, length);
    }
}
