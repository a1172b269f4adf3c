using System;
using System.Text;

namespace CalnoVia.Text
{
    /// <summary>
    /// Walks through a StringBuilder in place, as <see cref="TextParser"/> does through a string.
    /// </summary>
    public class StringBuilderParser
    {
        private readonly StringBuilder _sb;

        public StringBuilderParser(StringBuilder sb)
        {
            _sb = sb;
        }

        /// <summary>The text walked through; the part not yet read starts at <see cref="Position"/>.</summary>
        public StringBuilder StringBuilder => _sb;

        public int Position { get; private set; }

        public int Length => _sb.Length;

        public bool EndOfText => Position >= _sb.Length;

        public char Peek(int ahead = 0)
        {
            int position = Position + ahead;
            return position >= 0 && position < _sb.Length ? _sb[position] : '\0';
        }

        public void MoveAhead(int count = 1)
        {
            Position = Math.Min(Position + count, _sb.Length);
        }

        public string Substring(int start) => _sb.ToString(start, _sb.Length - start);

        public string Substring(int start, int length) => _sb.ToString(start, length);
    }
}
