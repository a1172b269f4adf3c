using System.Text;
using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression
{
    /// <summary>
    /// A node of a parsed function expression. Its value is read as text here; boolean and integer
    /// nodes also implement IBooleanExpression or IIntegerExpression, as their ExpressionType says.
    /// </summary>
    public interface IExpression
    {
        ExpressionType ExpressionType { get; }

        /// <summary>
        /// Gets the value as text, in the formatter context that the adapter holds while formatting.
        /// </summary>
        string ValueAsString { get; }

        string GetValueAsString(FormatterContext context);

        /// <summary>
        /// Writes the expression in source form, e.g. <c>TextIf(a, "b")</c>.
        /// </summary>
        void Print(StringBuilder sb);
    }
}
