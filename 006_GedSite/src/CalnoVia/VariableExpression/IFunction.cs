using System.Collections.Generic;
using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression
{
    /// <summary>
    /// A function that can be called from an expression, e.g. <c>TextIf(...)</c>.
    /// </summary>
    public interface IFunction
    {
        ExpressionType ExpressionType { get; }

        bool CallBoolean(FormatterContext context, List<IExpression> parameters);

        int CallInteger(FormatterContext context, List<IExpression> parameters);

        string CallString(FormatterContext context, List<IExpression> parameters);

        /// <summary>
        /// Calls the function as the outermost expression: appends its text to the context's output.
        /// </summary>
        /// <returns>true if the function gave a value</returns>
        bool CallOuter(FormatterContext context, List<IExpression> parameters);
    }
}
