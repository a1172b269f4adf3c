/*
 * Builds and/or nodes; the right side is parsed at this operator's own power, so a and b and c
 * groups as (a and b) and c.
 */
using CalnoVia.VariableExpression.Expressions;

namespace CalnoVia.VariableExpression.Parselets
{
    /// <summary>
    /// <c>a and b</c>, <c>a or b</c>.
    /// </summary>
    public class LogicalParselet : IInfixParselet
    {
        public LogicalParselet(int bindingPower)
        {
            BindingPower = bindingPower;
        }

        public int BindingPower { get; }

        public IExpression Parse(Parser parser, IExpression left, Token token)
        {
            return new LogicalExpression(left, token, parser.ParseExpression(BindingPower));
        }
    }
}
