/*
 * Formats a person's lifespan from birth and death, using one of the site's configured lifespan
 * formats. The constructor picks the format and a year-only flag from the parameters.
 * GetPersonValue returns text only for persons the person filter allows in the index area.
 */
#region
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;
using static CalnoVia.Genealogy.Database;
#endregion
namespace GedSite.Variables;

internal sealed class PersonLifespanHandler : PersonValueHandler
{
    private readonly GenLifespanFormat _formatter;
    private readonly bool _yearOnly;

    public PersonLifespanHandler(
        FormatterContext context,
        string parameters
    )
        : base(
            context,
            parameters
        )
    {
        var variableContext = context.AppContext as VariableContext;
        _formatter = variableContext!.OutputContext.DateFormats.PersonEntryLifespan;
        // Codes are read in order and matched case-insensitively. B, F and N each replace the
        // format, so the last one wins; Y sets year-only; unknown codes are ignored. For example,
        // "n:y" uses the name index format with years only.
        while(parameters.Length > 0)
        {
            var codeAndParameters = new CodeAndParameters(parameters);
            switch(codeAndParameters.Code.ToUpper()
                  )
            {
                case "B": {
                    _formatter = variableContext.OutputContext.DateFormats.CardsPanelLifespan;
                    break;
                }
                case "F": {
                    _formatter = variableContext.OutputContext.DateFormats.FamilySectionLifespan;
                    break;
                }
                case "N": {
                    _formatter = variableContext.OutputContext.DateFormats.NameIndexLifespan;
                    break;
                }
                case "Y": {
                    _yearOnly = true;
                    break;
                }
            }
            parameters = codeAndParameters.Parameters;
        }
    }

    public override string? GetPersonValue(
        FormatterContext context,
        Participant participant
    )
    {
        var person = participant.Person;
        // A person hidden from the index gets an empty string.
        if(personFilter.ShowPersonByArea(person, PersonFilterArea.Index))
        {
            if(!_yearOnly)
            {
                return (_formatter.Format(person.Birth, person.Death));
            }
            // A missing birth or death event passes null for that year.
            var birthYear = person.Birth?.Date.ToYearOnly();
            var deathYear = person.Death?.Date.ToYearOnly();
            return (_formatter.Format(birthYear, deathYear));
        }
        return (string.Empty);
    }
}
