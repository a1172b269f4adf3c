/*
 * Holds a text constant, which Evaluate returns unchanged.
 */
using System.Text;
using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression.Expressions
{
    /// <summary>
    /// A text constant.
    /// </summary>
    public class StringValue : Expression
    {
        private readonly string _value;

        public StringValue(string value)
        {
            _value = value;
        }

        public override ExpressionType ExpressionType => ExpressionType.String;

        public override void Print(StringBuilder sb)
        {
            // Backslashes are doubled first, because escaping quotes first would let the second
            // Replace also double the backslash just added before each quote.
            sb.Append('"').Append(_value.Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
        }

        protected override object Evaluate(FormatterContext context)
        {
            return _value;
        }
    }
}
