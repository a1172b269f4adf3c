/*
 * Wraps the expression already parsed on the left in a postfix UnaryExpression without reading
 * more tokens; its binding power decides how much of the left it takes.
 */
using CalnoVia.VariableExpression.Expressions;

namespace CalnoVia.VariableExpression.Parselets
{
    /// <summary>
    /// A unary operator after its operand.
    /// </summary>
    public class PostfixOperatorParselet : IInfixParselet
    {
        public PostfixOperatorParselet(int bindingPower)
        {
            BindingPower = bindingPower;
        }

        public int BindingPower { get; }

        public IExpression Parse(Parser parser, IExpression left, Token token)
        {
            return new UnaryExpression(token, left, true);
        }
    }
}
