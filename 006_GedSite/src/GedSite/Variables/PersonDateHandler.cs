/*
 * Formats a person's change date for a template variable. The constructor keeps the parameter as a
 * subfield. GetPersonValue wraps the person's ChangeDate in a GenDateRange and formats either its
 * year alone or the full date, using the site's output date formats.
 */
#region
using System;
using CalnoVia.Genealogy;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
#endregion
namespace GedSite.Variables;

internal sealed class PersonDateHandler : PersonValueHandler
{
    private readonly string _subField;

    public PersonDateHandler(
        FormatterContext context,
        string parameters
    )
        : base(
            context,
            parameters
        )
    {
        _subField = parameters;
        // Only the code "A>LED" (matched in any case) keeps this handler. Any other code sets
        // Handler to the context's VariableDispatcher instead.
        if (!context.CurrentCode.Equals("A>LED", StringComparison.OrdinalIgnoreCase))
        {
            Handler = context.VariableDispatcher;
        }
    }

    public override string? GetPersonValue(
        FormatterContext context,
        Participant participant
    )
    {
        var variableContext = dispatcher.AppContext as VariableContext;
        var outputContext = variableContext!.OutputContext;
        var dateTimeDepth = participant.Person.ChangeDate;
        if(dateTimeDepth is not null)
        {
            var genDateRange = new GenDateRange(dateTimeDepth);
            // This is an exact, case-sensitive match: the parameter "Y" gives only the year, while
            // "y" or anything else falls through to the full format.
            if(_subField == "Y")
            {
                return genDateRange.FormatYear(outputContext.Date1FormatInformation);
            }
            return (genDateRange.Format(
                outputContext.DateFormats.PersonEntryDate,
                outputContext.Date1FormatInformation,
            outputContext.Date2FormatInformation
            ));
        }
        // A person with no change date yields an empty string rather than null.
        return string.Empty;
    }
}
