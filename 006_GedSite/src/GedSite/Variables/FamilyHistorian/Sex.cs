/*
 * Maps a record's raw gender code to text: "M" chooses the male expression, "F" the female one,
 * and any other value, including an empty one, the unknown one. Argument one names the record and
 * gets ":GENDER:RAW" appended unless it already ends with it; with no arguments "S:GENDER:RAW" is
 * used. Arguments two to four give the male, female and unknown texts, which default to "male",
 * "female" and the male text. Only string and outer calls are supported.
 */
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableExpression.Expressions;
using CalnoVia.VariableFormatter;
using System.Collections.Generic;

namespace GedSite.Variables.FamilyHistorian;

internal class Sex : IFunction
{
    private const string kMissingOrInvalid = "Missing or Invalid parameters for 'Sex()'";
    private readonly IAdapter _adaptor;
    private Identifier? _dataRef;
    private IExpression? _male;
    private IExpression? _female;
    /// <summary>
    /// All four fields are set together on the first call and reused on later calls of this
    /// instance, so later calls do not read their arguments again.
    /// </summary>
    private IExpression? _unknown;

    public Sex(IAdapter adaptor) => _adaptor = adaptor;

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
        if (parameters.Count > 4)
            throw new ParserException(kMissingOrInvalid);
        if (_dataRef is null)
            InitializeParameters(context, parameters);
        var sex = FamilyHistorianParameters.GetString(context, _dataRef);
        // The match is case-sensitive, so "m" or "f" falls through to the unknown text.
        return sex switch
        {
            "M" => FamilyHistorianParameters.GetString(context, _male),
            "F" => FamilyHistorianParameters.GetString(context, _female),
            _ => FamilyHistorianParameters.GetString(context, _unknown),
        };
    }

    private void InitializeParameters(FormatterContext context, List<IExpression> parameters)
    {
        if (parameters.Count > 0)
        {
            var name = parameters[0].GetIdentifierName(context);
            if (!name.EndsWith(":GENDER:RAW"))
                name += ":GENDER:RAW";
            _dataRef = new Identifier(_adaptor, name);
        }
        else
            _dataRef = new Identifier(_adaptor, "S:GENDER:RAW");
        if (parameters.Count > 1)
            _male = parameters[1];
        else
            _male = new StringValue("male");
        if (parameters.Count > 2)
            _female = parameters[2];
        else
            _female = new StringValue("female");
        if (parameters.Count > 3)
            _unknown = parameters[3];
        else
            _unknown = _male;
    }
}
