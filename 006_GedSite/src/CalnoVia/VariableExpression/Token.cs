/*
 * Pairs a token type with its source text; ToString gives the text, so tokens read naturally in
 * parser messages.
 */
namespace CalnoVia.VariableExpression
{
    /// <summary>
    /// One token of an expression.
    /// </summary>
    public class Token
    {
        public Token(TokenType type, string text)
        {
            Type = type;
            Text = text;
        }

        public TokenType Type { get; }

        public string Text { get; }

        public override string ToString() => Text;
    }
}
