/*
 * Evaluates an operator between two operands, as built by BinaryOperatorParselet. The operator
 * token's type picks both the declared result type and the computation. Arithmetic reads both
 * sides as ints through the Expression helpers, ~ joins them as text, and every other operator
 * compares them. The node does not change after construction, and Print writes it back fully
 * parenthesised, so grouping shows: a - b - c prints as ((a - b) - c).
 */
using System;
using System.Text;
using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression.Expressions
{
    /// <summary>
    /// An operator with two operands: arithmetic on whole numbers (<c>+ - * /</c>), joining of texts (<c>~</c>)
    /// and comparison (<c>&lt; &gt; &lt;= &gt;= == !=</c>; as numbers when both sides are numbers, else as
    /// texts ignoring case).
    /// </summary>
    public class BinaryExpression : Expression
    {
        private readonly IExpression _left;
        private readonly Token _operator;
        private readonly IExpression _right;

        public BinaryExpression(IExpression left, Token @operator, IExpression right)
        {
            _left = left;
            _operator = @operator;
            _right = right;
        }

        /// <summary>
        /// Every operator that is not arithmetic or ~ is declared Boolean, matching the comparison
        /// path that Evaluate takes for it.
        /// </summary>
        public override ExpressionType ExpressionType => _operator.Type switch
        {
            TokenType.Plus or TokenType.Minus or TokenType.Star or TokenType.Slash => ExpressionType.Integer,
            TokenType.Tilde => ExpressionType.String,
            _ => ExpressionType.Boolean
        };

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
            switch (_operator.Type)
            {
                case TokenType.Plus:
                    return AsInteger(_left, context) + AsInteger(_right, context);
                case TokenType.Minus:
                    return AsInteger(_left, context) - AsInteger(_right, context);
                case TokenType.Star:
                    return AsInteger(_left, context) * AsInteger(_right, context);
                case TokenType.Slash:
                    // A right side that reads as 0 throws DivideByZeroException; int division
                    // rounds toward zero, so 7 / 2 gives 3 and -7 / 2 gives -3.
                    return AsInteger(_left, context) / AsInteger(_right, context);
                case TokenType.Tilde:
                    return AsString(_left, context) + AsString(_right, context);
            }

            // Both operands are read before the operator is checked, so an unsupported operator
            // throws only after its sides have been evaluated.
            var comparison = Compare(context);
            return _operator.Type switch
            {
                TokenType.Less => comparison < 0,
                TokenType.Greater => comparison > 0,
                TokenType.LessEqual => comparison <= 0,
                TokenType.GreaterEqual => comparison >= 0,
                TokenType.EqualEqual => comparison == 0,
                TokenType.BangEqual => comparison != 0,
                _ => throw new UnsupportedException($"Operator '{_operator.Text}'")
            };
        }

        private int Compare(FormatterContext context)
        {
            var left = AsString(_left, context);
            var right = AsString(_right, context);
            // Numbers compare as numbers only when both sides parse: "10" > "9" is true here,
            // though as text "10" sorts first. "abc" == "ABC" is true through the ignore-case
            // path. Booleans read as "1" or "0", so they compare as numbers.
            if (int.TryParse(left, out var leftNumber) && int.TryParse(right, out var rightNumber))
                return leftNumber.CompareTo(rightNumber);
            return string.Compare(left, right, StringComparison.OrdinalIgnoreCase);
        }
    }
}
