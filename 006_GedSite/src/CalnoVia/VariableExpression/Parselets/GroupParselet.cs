/*
 * Parses the expression inside parentheses and returns it without a group node; the closing ')'
 * must follow it.
 */
namespace CalnoVia.VariableExpression.Parselets
{
    /// <summary>
    /// An expression in parentheses.
    /// </summary>
    public class GroupParselet : IPrefixParselet
    {
        public IExpression Parse(Parser parser, Token token)
        {
            var expression = parser.ParseExpression(0);
            parser.Consume(TokenType.RightParen);
            return expression;
        }
    }
}
