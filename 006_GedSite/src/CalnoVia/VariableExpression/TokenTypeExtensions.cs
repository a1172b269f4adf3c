/*
 * Maps operator token types back to their source text, which Parser.Consume(TokenType) puts in its
 * "Expected" error message.
 */
namespace CalnoVia.VariableExpression
{
    /// <summary>
    /// And, Or, Not, Identifier, Integer, String and Eof have no arm and give the default; Name and
    /// Int are the same values as Identifier and Integer.
    /// </summary>
    public static class TokenTypeExtensions
    {
        /// <summary>
        /// Gets the text of an operator token, or "\0" for a token that is not an operator.
        /// </summary>
        public static string Symbol(this TokenType tokenType) => tokenType switch
        {
            TokenType.LeftParen => "(",
            TokenType.RightParen => ")",
            TokenType.Comma => ",",
            TokenType.Question => "?",
            TokenType.Colon => ":",
            TokenType.Plus => "+",
            TokenType.Minus => "-",
            TokenType.Star => "*",
            TokenType.Slash => "/",
            TokenType.Tilde => "~",
            TokenType.Bang => "!",
            TokenType.Equal => "=",
            TokenType.Less => "<",
            TokenType.Greater => ">",
            TokenType.LessEqual => "<=",
            TokenType.GreaterEqual => ">=",
            TokenType.EqualEqual => "==",
            TokenType.BangEqual => "!=",
            _ => "\0"
        };
    }
}
