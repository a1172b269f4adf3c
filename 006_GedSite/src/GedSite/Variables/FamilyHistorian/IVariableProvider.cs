using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables.FamilyHistorian;

/// <summary>
/// Interface implemented by all Family Historian type datasources
/// </summary>
internal interface IVariableProvider
{
    string VariableName { get; }

    /// <param name="context">Current variable formatter context</param>
    /// <param name="parameters">Optional parameter expressions</param>
    void ResolveDataReference( FormatterContext context, List<IExpression> parameters );
}
