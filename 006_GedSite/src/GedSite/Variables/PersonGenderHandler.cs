/*
 * Maps a person's gender to display text. The constructor either fills a three-slot table, indexed
 * M, F, U, from localized strings or raw letters, or hands the variable to another handler.
 * GetPersonValue looks the gender up in that table.
 */
#region
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
#endregion
namespace GedSite.Variables;

internal sealed class PersonGenderHandler : PersonValueHandler
{
    private readonly string[] _genders = new string[3];

    public PersonGenderHandler(
        FormatterContext context,
        string parameters
    )
        : base(
            context,
            parameters
        )
    {
        // With no parameters, the localized strings for male, female and unknown are used, in the
        // same order as the "MFU" index below.
        if(string.IsNullOrEmpty(parameters))
        {
            var dispatcher = (context.VariableDispatcher as VariableDispatcher)!;
            _genders[0] = dispatcher.GetStringsValue("strings-gender.m")!;
            _genders[1] = dispatcher.GetStringsValue("strings-gender.f")!;
            _genders[2] = dispatcher.GetStringsValue("strings-gender.u")!;
        }
        else
        {
            if(parameters.EqualsIgnoreCase("raw"))
            {
                _genders[0] = "M";
                _genders[1] = "F";
                _genders[2] = "U";
            }
            else
            {
                // Any other parameter, e.g. "short", redirects to the handler for the current code
                // plus ">short", and the table stays unfilled.
                Handler = context.VariableDispatcher.GetItemHandler(context, context.CurrentCode + ">" + parameters);
            }
        }
    }

    public override string GetPersonValue(
        FormatterContext context,
        Participant participant
    )
    {
        var ch = participant.Person.Gender;
        // The lookup is case-sensitive: 'M' gives 0, 'F' gives 1 and 'U' gives 2. Any other value,
        // including 'm', falls back to slot 2.
        var index = "MFU".IndexOf(ch);
        if(index == -1)
        {
            index = 2;
        }
        return (_genders[index]);
    }
}
