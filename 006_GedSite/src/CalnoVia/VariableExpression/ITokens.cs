namespace CalnoVia.VariableExpression
{
    /// <summary>
    /// The tokens of an expression, read one after another by the parser.
    /// </summary>
    public interface ITokens
    {
        /// <summary>
        /// Gets the type of the token that GetNextToken returns next; Eof after the last one.
        /// </summary>
        TokenType NextTokenType { get; }

        /// <returns>the next token, or null after the last one</returns>
        Token? GetNextToken();
    }
}
