/*
 * Parses the branches of c ? a : b after the condition, which arrives already parsed as left.
 */
using CalnoVia.VariableExpression.Expressions;

namespace CalnoVia.VariableExpression.Parselets
{
    /// <summary>
    /// <c>condition ? a : b</c>, grouping to the right.
    /// </summary>
    public class ConditionalParselet : IInfixParselet
    {
        public int BindingPower => CalnoVia.VariableExpression.BindingPower.Conditional;

        public IExpression Parse(Parser parser, IExpression left, Token token)
        {
            var thenBranch = parser.ParseExpression(0);
            parser.Consume(TokenType.Colon);
            // The else branch is parsed just below Conditional, so a ? b : c ? d : e groups as a ?
            // b : (c ? d : e).
            var elseBranch = parser.ParseExpression(BindingPower - 1);
            return new ConditionalExpression(left, thenBranch, elseBranch);
        }
    }
}
