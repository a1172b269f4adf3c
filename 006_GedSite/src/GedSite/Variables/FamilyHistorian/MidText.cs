/*
 * Returns a substring given a 1-based start position and an optional length. A start below 1 is
 * treated as 1, and a start past the end gives an empty string. A length of 0, or one that runs
 * past the end, takes the rest of the text. For "abcdef" with start 2 and length 3 the result is
 * "bcd"; with length 0 it is "bcdef".
 */
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableExpression.Expressions;
using CalnoVia.VariableFormatter;
using System.Collections.Generic;

namespace GedSite.Variables.FamilyHistorian;

internal class MidText : IFunction
{
    private const string kMissingOrInvalid = "Missing or Invalid parameters for 'MidText()'";
    /// <summary>
    /// Holds the length expression, chosen on the first call and reused on later calls of this
    /// instance. It is the third argument, or a constant 0 when only two arguments were given.
    /// </summary>
    private IExpression? _count;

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

    private string GetResult(FormatterContext context, List<IExpression> parameters)
    {
        if (parameters.Count is < 2 or > 3)
            throw new ParserException(kMissingOrInvalid);
        _count ??= InitializeParameters(parameters);
        var text = FamilyHistorianParameters.GetString(context, parameters[0]);
        var start = FamilyHistorianParameters.GetInteger(context, parameters[1]);
        if (start < 1)
            start = 1;
        if (start > text.Length)
            return string.Empty;
        var count = FamilyHistorianParameters.GetInteger(context, _count);
        if (count < 0)
            throw new ParserException(kMissingOrInvalid);
        if (count == 0)
            count = text.Length;
        // Converts the start to a 0-based index before the length is clipped: start 2 becomes
        // index 1, so length 0 (turned into 6) is cut to 5.
        start--;
        if (start + count > text.Length)
            count = text.Length - start;
        return text.Substring(start, count);
    }

    private IExpression InitializeParameters(List<IExpression> parameters)
    {
        if (parameters.Count > 2)
            return parameters[2];
        return new IntegerValue(0);
    }
}
