/*
 * Splits a string on a delimiter and returns one trimmed piece. Argument one is the text, the
 * optional second is a 1-based section number that defaults to 1, and the optional third is the
 * delimiter, which defaults to a comma. For "a, b ,c" and section 2 the result is "b".
 */
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;
using System;
using System.Collections.Generic;

namespace GedSite.Variables.FamilyHistorian;

internal class Section : IFunction
{
    private const string kMissingOrInvalid = "Missing or Invalid parameters for 'Section()'";

    public ExpressionType ExpressionType => ExpressionType.BooleanOrString;

    public bool CallBoolean(FormatterContext context, List<IExpression> parameters) => GetResult(context, parameters).IsNotNullOrEmpty();

    public int CallInteger(FormatterContext context, List<IExpression> parameters) =>
        throw new UnsupportedException(kMissingOrInvalid);

    public bool CallOuter(FormatterContext context, List<IExpression> parameters)
    {
        var s = GetResult(context, parameters);
        var success = !s.IsNullOrEmpty();
        if (success) context.StringBuilder.Append(s);
        return success;
    }

    public string CallString(FormatterContext context, List<IExpression> parameters) => GetResult(context, parameters);

    private static string GetResult(FormatterContext context, List<IExpression> parameters)
    {
        if (parameters.Count is < 1 or > 3)
            throw new ParserException(kMissingOrInvalid);
        var value = FamilyHistorianParameters.GetString(context, parameters[0]);
        // Empty or null text is returned unchanged, before the other arguments are evaluated.
        if (value.IsNullOrEmpty())
            return value;
        var index = 1;
        if (parameters.Count > 1)
            index = FamilyHistorianParameters.GetInteger(context, parameters[1]);
        // Only positive numbers are shifted, so 0 also picks the first section. A negative number
        // fails the range check below and yields an empty string.
        if (index > 0)
            index--;
        var delimiter = ",";
        if (parameters.Count > 2)
            delimiter = FamilyHistorianParameters.GetString(context, parameters[2]);
        var sections = value.Split(delimiter, StringSplitOptions.None);
        return index >= 0 && index < sections.Length ? sections[index].Trim() : string.Empty;
    }
}
