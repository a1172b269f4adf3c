using CalnoVia.VariableExpression.Expressions;

namespace CalnoVia.VariableExpression.Parselets
{
    /// <summary>
    /// A unary operator before its operand, e.g. <c>-a</c> or <c>not a</c>.
    /// </summary>
    public class PrefixOperatorParselet : IPrefixParselet
    {
        private readonly int _bindingPower;

        public PrefixOperatorParselet(int bindingPower)
        {
            _bindingPower = bindingPower;
        }

        public IExpression Parse(Parser parser, Token token)
        {
            return new UnaryExpression(token, parser.ParseExpression(_bindingPower), false);
        }
    }
}
