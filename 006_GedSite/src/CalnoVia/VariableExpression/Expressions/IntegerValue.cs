/*
 * Holds a whole number set at construction, which Evaluate returns boxed as an int; the base class
 * reads it as true when nonzero and as its decimal text, e.g. 42 as "42".
 */
using System.Text;
using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression.Expressions
{
    /// <summary>
    /// A whole number constant.
    /// </summary>
    public class IntegerValue : Expression
    {
        private readonly int _value;

        public IntegerValue(int value)
        {
            _value = value;
        }

        public override ExpressionType ExpressionType => ExpressionType.Integer;

        public override void Print(StringBuilder sb)
        {
            sb.Append(_value);
        }

        protected override object Evaluate(FormatterContext context)
        {
            return _value;
        }
    }
}
