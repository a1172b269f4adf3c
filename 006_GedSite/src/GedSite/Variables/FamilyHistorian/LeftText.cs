/*
 * Returns the leftmost characters of a string: argument one is the text and argument two is the
 * character count. The count is clamped to the text length, so asking for 10 characters of
 * "abcdef" yields "abcdef", and a negative count throws. CallBoolean and CallOuter treat an empty
 * result, such as one from a count of 0, as failure, and CallOuter appends only non-empty text.
 */
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;
using System.Collections.Generic;

namespace GedSite.Variables.FamilyHistorian;

internal class LeftText : IFunction
{
    private const string kMissingOrInvalid = "Missing or Invalid parameters for 'LeftText()'";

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
        if (parameters.Count != 2)
            throw new ParserException(kMissingOrInvalid);
        var text = FamilyHistorianParameters.GetString(context, parameters[0]);
        var markerLength = FamilyHistorianParameters.GetInteger(context, parameters[1]);
        // Negative counts are rejected here rather than being passed to the range operator.
        if (markerLength < 0)
            throw new ParserException(kMissingOrInvalid);
        if (markerLength > text.Length)
            markerLength = text.Length;
        return text[..markerLength];
    }
}
