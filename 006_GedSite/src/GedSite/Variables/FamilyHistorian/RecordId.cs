/*
 * Reads a record's ID through an Identifier built from the name of the single argument. ":ID" is
 * appended to the name unless it already ends with it, so "P" and "P:ID" read the same field. The
 * Identifier is built on the first call and reused on later calls of this instance. Only string
 * and outer calls are supported, and CallOuter appends only a non-empty ID.
 */
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableExpression.Expressions;
using CalnoVia.VariableFormatter;
using System.Collections.Generic;

namespace GedSite.Variables.FamilyHistorian;

internal class RecordId : IFunction
{
    private const string kMissingOrInvalid = "Missing or Invalid parameters for 'RecordId()'";
    private readonly IAdapter _adaptor;

    private Identifier? _dataRef;

    public RecordId(IAdapter adaptor) => _adaptor = adaptor;

    public ExpressionType ExpressionType => ExpressionType.BooleanOrString;

    public bool CallBoolean(FormatterContext context, List<IExpression> parameters) =>
        throw new UnsupportedException(kMissingOrInvalid);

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
        if (parameters.Count != 1)
            throw new ParserException(kMissingOrInvalid);
        _dataRef ??= InitializeParameters(context, parameters);
        return FamilyHistorianParameters.GetString(context, _dataRef);
    }

    private Identifier InitializeParameters(FormatterContext context, List<IExpression> parameters)
    {
        if (parameters.Count > 0)
        {
            var id = parameters[0].GetIdentifierName(context);
            // The suffix test is case-sensitive, so a name ending in ":id" still gets ":ID"
            // appended.
            if (!id.EndsWith(":ID"))
                id += ":ID";
            return new Identifier(_adaptor, id);
        }
        return new Identifier(_adaptor, "S:ID");
    }
}
