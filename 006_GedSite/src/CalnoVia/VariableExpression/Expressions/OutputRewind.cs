using System.Text;

namespace CalnoVia.VariableExpression.Expressions
{
    /// <summary>
    /// Marks the end of a formatter's output so that text written after it can be taken back out.
    /// </summary>
    public class OutputRewind
    {
        private readonly StringBuilder _sb;
        private readonly int _start;

        public OutputRewind(StringBuilder sb)
        {
            _sb = sb;
            _start = sb.Length;
        }

        /// <returns>the text written since the mark</returns>
        public string GetNewText()
        {
            return _sb.ToString(_start, _sb.Length - _start);
        }

        /// <summary>
        /// Removes the text written since the mark.
        /// </summary>
        public void Rewind()
        {
            _sb.Length = _start;
        }
    }
}
