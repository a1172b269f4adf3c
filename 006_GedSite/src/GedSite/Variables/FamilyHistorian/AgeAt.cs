/*
 * Evaluates an AgeAt expression taking an identifier and the identifier D. The first string or
 * outer call checks both parameters and builds an Identifier for the first name with an ":A"
 * suffix. Later calls reuse it and resolve it through FamilyHistorianParameters.GetString. Boolean
 * and integer calls always throw.
 */
using System.Collections.Generic;
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableExpression.Expressions;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables.FamilyHistorian;

/// <summary>
/// Implement FH4's AgeAt expression 
/// </summary>
internal class AgeAt : IFunction
{
    private const string kMissingOrInvalid = "Missing or Invalid parameters for 'AgeAt()'";
    private readonly IAdapter _adaptor;
    private IExpression _age;

    public AgeAt(IAdapter adaptor)
    {
        _adaptor = adaptor;
    }

    public ExpressionType ExpressionType => ExpressionType.String;

    public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
    {
        throw new UnsupportedException(kMissingOrInvalid);
    }

    public int CallInteger(FormatterContext context, List<IExpression> parameters)
    {
        throw new UnsupportedException(kMissingOrInvalid);
    }

    public bool CallOuter(FormatterContext context, List<IExpression> parameters)
    {
        // Text is appended only when the value is non-empty, and the result reports whether
        // anything was written.
        var value = GetResult(context, parameters);
        var retVal = !value.IsNullOrEmpty();
        if (retVal)
        {
            context.StringBuilder.Append(value);
        }

        return retVal;
    }

    public string CallString(FormatterContext context, List<IExpression> parameters)
    {
        return GetResult(context, parameters);
    }

    private string GetResult(FormatterContext context, List<IExpression> parameters)
    {
        // Parameters are parsed once per instance; later calls skip validation and use the cached
        // identifier even if given a different parameter list.
        if (_age == null)
        {
            // initialize all parameters for formatting
            InitializeParameters(context, parameters);
        }

        return FamilyHistorianParameters.GetString(context, _age);
    }

    private void InitializeParameters(FormatterContext context, List<IExpression> parameters)
    {
        if (parameters.Count != 2)
        {
            throw new ParserException(kMissingOrInvalid);
        }

        var name = parameters[0].GetIdentifierName(context);

        // name or name:type
        if (!name.EndsWith(":A"))
        {
            // For example "Birth" becomes "Birth:A", while "Birth:A" is left unchanged.
            name = name + ":A";
        }

        _age = new Identifier(_adaptor, name);

        // A second parameter that is not an Identifier, such as a literal, fails the parse.
        var v = parameters[1] as Identifier;
        if (v == null)
        {
            throw new ParserException(kMissingOrInvalid);
        }

        // AgeAt('n', d)
        // only the "d" part is checked.
        if (!v.Name.EqualsIgnoreCase("D"))
        {
            throw new ParserException(kMissingOrInvalid);
        }
    }
}
