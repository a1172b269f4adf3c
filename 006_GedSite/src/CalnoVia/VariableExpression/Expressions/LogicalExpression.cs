/*
 * Combines two operands with and or or, reading each as a bool through AsBoolean and always
 * declaring a Boolean result.
 */
using System.Text;
using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression.Expressions
{
    /// <summary>
    /// <c>a and b</c>, <c>a or b</c>; the right side is only read when it decides the value.
    /// </summary>
    public class LogicalExpression : Expression
    {
        private readonly IExpression _left;
        private readonly Token _operator;
        private readonly IExpression _right;

        public LogicalExpression(IExpression left, Token @operator, IExpression right)
        {
            _left = left;
            _operator = @operator;
            _right = right;
        }

        public override ExpressionType ExpressionType => ExpressionType.Boolean;

        public override void Print(StringBuilder sb)
        {
            sb.Append('(');
            _left.Print(sb);
            sb.Append(' ').Append(_operator.Text).Append(' ');
            _right.Print(sb);
            sb.Append(')');
        }

        protected override object Evaluate(FormatterContext context)
        {
            // C#'s && and || skip the right side once the left decides, so false and x never
            // evaluates x; any operator other than And is treated as or.
            return _operator.Type == TokenType.And
                ? AsBoolean(_left, context) && AsBoolean(_right, context)
                : AsBoolean(_left, context) || AsBoolean(_right, context);
        }
    }
}
