/*
 * Chooses between two integers by a condition: argument one is tested as a boolean, argument two
 * is the result when it is true and argument three when it is false. Only the chosen branch is
 * evaluated. CallBoolean is true for a non-zero result, and CallOuter always writes the number,
 * even 0, and reports success.
 */
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;
using System.Collections.Generic;

namespace GedSite.Variables.FamilyHistorian;

internal class NumberIf : IFunction
{
    private const string kMissingOrInvalid = "Missing or Invalid parameters for 'NumberIf()'";

    public ExpressionType ExpressionType => ExpressionType.IntegerOrBoolean;

    public bool CallBoolean(FormatterContext context, List<IExpression> parameters) => GetResult(context, parameters) != 0;

    public int CallInteger(FormatterContext context, List<IExpression> parameters) =>
        GetResult(context, parameters);

    public bool CallOuter(FormatterContext context, List<IExpression> parameters)
    {
        var s = GetResult(context, parameters).ToString();
        context.StringBuilder.Append(s);
        return true;
    }

    public string CallString(FormatterContext context, List<IExpression> parameters) => GetResult(context, parameters).ToString();

    private static int GetResult(FormatterContext context, List<IExpression> parameters)
    {
        // Fewer than three arguments throw; any extra arguments are ignored.
        if (parameters.Count < 3)
            throw new ParserException(kMissingOrInvalid);
        return FamilyHistorianParameters.GetBoolean(context, parameters[0])
            ? FamilyHistorianParameters.GetInteger(context, parameters[1])
            : FamilyHistorianParameters.GetInteger(context, parameters[2]);
    }
}
