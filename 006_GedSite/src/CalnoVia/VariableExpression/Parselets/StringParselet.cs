/*
 * Makes a text constant from the token text as given; StringValue.Print adds escapes when printing
 * it.
 */
using CalnoVia.VariableExpression.Expressions;

namespace CalnoVia.VariableExpression.Parselets
{
    public class StringParselet : IPrefixParselet
    {
        public IExpression Parse(Parser parser, Token token)
        {
            return new StringValue(token.Text);
        }
    }
}
