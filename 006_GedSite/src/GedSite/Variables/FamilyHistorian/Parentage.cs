/*
 * Yields a record's parentage text. It reads the identifier formed by appending
 * ":PARENTS:CHILD-OF" to the name of argument one, or "S:PARENTS:CHILD-OF" when no argument is
 * given. An optional second argument is a 1-based index; only index 1 returns a value, and any
 * other non-negative index yields an empty string. The identifier and index are built on the first
 * call and reused on later calls of this instance. Only string and outer calls are supported.
 */
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableExpression.Expressions;
using CalnoVia.VariableFormatter;
using System.Collections.Generic;

namespace GedSite.Variables.FamilyHistorian;

internal class Parentage : IFunction
{
    private const string kMissingOrInvalid = "Missing or Invalid parameters for 'Parentage()'";
    private readonly IAdapter _adaptor;
    private IExpression? _dataRef;
    /// <summary>
    /// Stored 0-based: the default 1 becomes 0, index 2 becomes 1 and index 0 becomes -1, so only
    /// the default or an explicit 1 passes the check in GetResult.
    /// </summary>
    private int _index;

    public Parentage(IAdapter adaptor) => _adaptor = adaptor;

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
        if (parameters.Count > 2)
            throw new ParserException(kMissingOrInvalid);
        if (_dataRef is null)
            InitializeParameters(context, parameters);
        if (_index != 0)
            return string.Empty;
        return FamilyHistorianParameters.GetString(context, _dataRef);
    }

    private void InitializeParameters(FormatterContext context, List<IExpression> parameters)
    {
        if (parameters.Count > 0)
        {
            var id = parameters[0].GetIdentifierName(context);
            _dataRef = new Identifier(_adaptor, id + ":PARENTS:CHILD-OF");
        }
        else
            _dataRef = new Identifier(_adaptor, "S:PARENTS:CHILD-OF");
        if (parameters.Count > 1)
        {
            _index = FamilyHistorianParameters.GetInteger(context, parameters[1]);
            if (_index < 0)
                throw new ParserException(kMissingOrInvalid);
        }
        else
            _index = 1;
        _index--;
    }
}
