/*
 * Turns a person's living flag into localized text. With a parameter, it instead hands the
 * variable to the true or false variant of the current code.
 */
#region
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;
#endregion
namespace GedSite.Variables;

internal sealed class PersonLivingHandler : PersonValueHandler
{
    private readonly string[] _livingStates = new string[2];

    public PersonLivingHandler(
        FormatterContext context,
        string parameters
    )
        : base(
            context,
            parameters
        )
    {
        if(string.IsNullOrEmpty(parameters))
        {
            var variableDispatcher = (context.VariableDispatcher as VariableDispatcher)!;
            _livingStates[0] = variableDispatcher.GetStringsValue("strings-living.t")!;
            _livingStates[1] = variableDispatcher.GetStringsValue("strings-living.f")!;
        }
        else
        {
            // Only the first character counts: T or Y in any case selects ">T", and anything else
            // selects ">F". For example, "yes" redirects to the current code plus ">T".
            var suffix = "TtYy".IndexOf(parameters[0]) == -1 ? ">F" : ">T";
            Handler = context.VariableDispatcher.GetItemHandler(context, context.CurrentCode + suffix);
        }
    }

    public override string GetPersonValue(
        FormatterContext context,
        Participant participant
    )
    {
        // Slot 0 holds the living text and slot 1 holds the deceased text.
        return (_livingStates[participant.Person.Living ? 0 : 1]);
    }
}
