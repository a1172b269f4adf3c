using System.Collections.Generic;
using CalnoVia.VariableExpression.Expressions;

namespace CalnoVia.VariableExpression
{
    /// <summary>
    /// Joins the expression parser to an application: it makes the function calls and gives the
    /// values of identifiers.
    /// </summary>
    public interface IAdapter
    {
        /// <summary>
        /// Returns the expression for a call of the function <paramref name="name"/> during parsing.
        /// </summary>
        IExpression GetFunction(IAdapter adapter, string name, List<IExpression> parameters);

        /// <summary>
        /// Gets the value of an identifier at formatting time.
        /// </summary>
        string GetValue(Identifier identifier);
    }
}
