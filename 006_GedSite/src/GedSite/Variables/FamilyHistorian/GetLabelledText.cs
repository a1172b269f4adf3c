/*
 * Finds a labelled value in text: argument one gives the text, argument two the label, and the
 * result is whatever follows the label on the first line that begins with it. Text containing
 * "<div" first has its HTML tags removed and is passed through
 * EndOfSentence.RemoveSignalCharacters. All call styles share GetResult, and CallBoolean and
 * CallOuter treat an empty result as failure.
 */
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;
using System;
using System.Collections.Generic;

namespace GedSite.Variables.FamilyHistorian;

internal class GetLabelledText : IFunction
{
    private const string kMissingOrInvalid = "Missing or Invalid parameters for 'GetLabelledText()'";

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
        var source = FamilyHistorianParameters.GetString(context, parameters[0]);
        if (source.Contains("<div"))
        {
            source = source.RemoveHtmlTags();
            source = EndOfSentence.RemoveSignalCharacters(source, 0, true);
        }
        // Empty text returns early, so the label argument is never evaluated.
        if (source.IsNullOrEmpty())
            return "";
        var target = FamilyHistorianParameters.GetString(context, parameters[1]);
        foreach (var sourceLine in source.ReadLines())
        {
            // The match ignores case and the first matching line wins; for the line "Born: 1900"
            // and the label "born:", the result is "1900".
            if (sourceLine.StartsWith(target, StringComparison.OrdinalIgnoreCase))
                return sourceLine[target.Length..].Trim().ToString();
        }
        return string.Empty;
    }
}
