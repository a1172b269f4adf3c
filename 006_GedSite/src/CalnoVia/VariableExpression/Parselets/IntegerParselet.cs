/*
 * Makes an integer constant from the token text; int.Parse throws on text that is not an int.
 */
using CalnoVia.VariableExpression.Expressions;

namespace CalnoVia.VariableExpression.Parselets
{
    public class IntegerParselet : IPrefixParselet
    {
        public IExpression Parse(Parser parser, Token token)
        {
            return new IntegerValue(int.Parse(token.Text));
        }
    }
}
