using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression
{
    /// <summary>
    /// Thrown when the text of an expression cannot be split into tokens. It is a parser error, so the
    /// callers that report parser errors report it too.
    /// </summary>
    public class LexerException : ParserException
    {
        public LexerException(string message)
            : base(message)
        {
        }
    }
}
