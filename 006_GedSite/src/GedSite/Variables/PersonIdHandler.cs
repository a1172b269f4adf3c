/*
 * Emits a person's numeric ID formatted with the site culture, optionally wrapped as a link to the
 * person. The constructor parses the number format and the LINK flag, and GetPersonValue applies
 * them.
 */
#region
using System;
using System.Globalization;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
#endregion
namespace GedSite.Variables;

internal sealed class PersonIdHandler : PersonValueHandler
{
    private const string kLinkToPerson = "LINK";
    private readonly CultureInfo _culture;
    private readonly string _format;
    private readonly bool _linkToPerson;

    public PersonIdHandler(
        FormatterContext context,
        string parameters
    )
        : base(
            context,
            parameters
        )
    {
        var variableContext = context.AppContext as VariableContext;
        _culture = variableContext!.OutputContext.SiteCulture;
        // Each pass consumes one code from the parameter string. "LINK" turns on linking, and any
        // other code sets the format to the text before the first ':' of the remaining parameters.
        while(parameters.Length > 0)
        {
            var codeAndParameters = new CodeAndParameters(parameters);
            if(codeAndParameters.Code == kLinkToPerson)
            {
                _linkToPerson = true;
            }
            else
            {
                var tuple = parameters.SplitAt(':');
                _format = tuple.Item1;
            }
            parameters = codeAndParameters.Parameters;
        }
        if(_format.IsNullOrEmpty())
        {
            // The default "N0" gives a whole number with the culture's group separators; e.g.
            // 12345 gives "12,345" under an English culture.
            _format = "N0";
        }
    }

    public override string? GetPersonValue(
        FormatterContext context,
        Participant participant
    )
    {
        var value = participant.Person.ID.ToString(_format, _culture);
        if(_linkToPerson)
        {
            value = GetLinkedName(context, participant, value);
        }
        return (value);
    }
}
