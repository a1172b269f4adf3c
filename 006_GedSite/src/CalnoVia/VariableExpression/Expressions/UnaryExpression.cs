/*
 * Applies a one-operand operator. The token's type decides both the declared type and the
 * computation; whether the operator came before or after the operand only changes how Print writes
 * it. ! and not negate the operand read as a bool, while -, ~ and + read it as an int.
 */
using System.Text;
using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression.Expressions
{
    /// <summary>
    /// An operator with one operand: <c>+a</c>, <c>-a</c>, <c>~a</c> (bitwise complement), <c>!a</c> and <c>not a</c>.
    /// </summary>
    public class UnaryExpression : Expression
    {
        private readonly Token _operator;
        private readonly IExpression _operand;
        private readonly bool _isPostfix;

        public UnaryExpression(Token @operator, IExpression operand, bool isPostfix)
        {
            _operator = @operator;
            _operand = operand;
            _isPostfix = isPostfix;
        }

        public override ExpressionType ExpressionType =>
            _operator.Type is TokenType.Bang or TokenType.Not ? ExpressionType.Boolean : ExpressionType.Integer;

        public override void Print(StringBuilder sb)
        {
            sb.Append('(');
            if (!_isPostfix)
                sb.Append(_operator.Text).Append(_operator.Type == TokenType.Not ? " " : "");
            _operand.Print(sb);
            if (_isPostfix)
                sb.Append(_operator.Text);
            sb.Append(')');
        }

        protected override object Evaluate(FormatterContext context)
        {
            return _operator.Type switch
            {
                TokenType.Bang or TokenType.Not => !AsBoolean(_operand, context),
                TokenType.Minus => -AsInteger(_operand, context),
                TokenType.Tilde => ~AsInteger(_operand, context),
                TokenType.Plus => AsInteger(_operand, context),
                _ => throw new UnsupportedException($"Operator '{_operator.Text}'")
            };
        }
    }
}
