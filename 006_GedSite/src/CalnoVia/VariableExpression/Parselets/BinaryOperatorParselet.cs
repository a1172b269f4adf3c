using CalnoVia.VariableExpression.Expressions;

namespace CalnoVia.VariableExpression.Parselets
{
    /// <summary>
    /// An operator between two operands, grouping to the left (<c>a - b - c</c> is <c>(a - b) - c</c>)
    /// or to the right.
    /// </summary>
    public class BinaryOperatorParselet : IInfixParselet
    {
        private readonly bool _isRight;

        public BinaryOperatorParselet(int bindingPower, bool isRight)
        {
            BindingPower = bindingPower;
            _isRight = isRight;
        }

        public int BindingPower { get; }

        public IExpression Parse(Parser parser, IExpression left, Token token)
        {
            var right = parser.ParseExpression(BindingPower - (_isRight ? 1 : 0));
            return new BinaryExpression(left, token, right);
        }
    }
}
