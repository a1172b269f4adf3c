/*
 * Does nothing: each call style returns its empty value (false, 0 or an empty string), and
 * CallOuter writes nothing to the output and reports failure.
 */
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;
using System.Collections.Generic;

namespace GedSite.Variables.FamilyHistorian;

internal class NOP : IFunction
{
    public ExpressionType ExpressionType => ExpressionType.BooleanOrString;

    public bool CallBoolean(FormatterContext context, List<IExpression> parameters) => false;

    public int CallInteger(FormatterContext context, List<IExpression> parameters) => 0;

    public bool CallOuter(FormatterContext context, List<IExpression> parameters) => false;

    public string CallString(FormatterContext context, List<IExpression> parameters) => string.Empty;
}
