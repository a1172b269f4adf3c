/*
 * A condition handler for living status. The code's last letter chooses whether to test for true
 * or false, and the code's prefix chooses the living or deceased variant. OneParticipant compares
 * one person's Living flag, while MultipleParticipants runs the delegate picked in the constructor
 * over the whole list.
 */
#region
using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
#endregion
namespace GedSite.Variables;

internal sealed class PersonLivingTestHandler : PersonValueHandler
{
    private readonly InspectState _allTheSameState;
    private readonly bool stateToMatchAll;
    private readonly bool stateToMatchOne;

    public PersonLivingTestHandler(
        FormatterContext context,
        string parameters
    )
        : base(
            context,
            parameters
        )
    {
        var currentCode = context.CurrentCode;
        var chr = currentCode[currentCode.Length - 1];
        // A code ending in T or t sets stateToMatchAll; any other ending clears it.
        stateToMatchAll = !("Tt".IndexOf(chr) == -1);
        if(!context.CurrentCode.StartsWithIgnoreCase("A>Living"))
        {
            _allTheSameState = AllDeceased;
            // In the deceased variant, a single person matches when Living is the opposite of the
            // last letter's state; e.g. a code ending in 'T' matches a dead person.
            stateToMatchOne = !stateToMatchAll;
        }
        else
        {
            // For codes starting with "A>Living" in any case, a single person matches when Living
            // equals the last letter's state.
            _allTheSameState = AllLiving;
            stateToMatchOne = stateToMatchAll;
        }
    }

    public override bool MultipleParticipants(
        FormatterContext context,
        List<Participant> participants
    )
    {
        return (_allTheSameState(participants));
    }

    public override bool OneParticipant(
        FormatterContext context,
        Participant participant
    )
    {
        return (participant.Person.Living == stateToMatchOne);
    }

    public override string GetPersonValue(
        FormatterContext context,
        Participant participant
    )
    {
        return (string.Empty);
    }

    private bool AllLiving(
        List<Participant> participants
    )
    {
        // found becomes true if at least one participant is living. For example, with a 'T' code,
        // one living and one dead participant give true, and an empty list gives false.
        var found = false;
        foreach(var participant in participants)
        {
            if(!participant.Person.Living)
            {
                continue;
            }
            found = true;
        }
        return (found == stateToMatchAll);
    }

    private bool AllDeceased(
        List<Participant> participants
    )
    {
        // found becomes true if at least one participant is deceased. The result is true when that
        // matches stateToMatchAll.
        var found = false;
        foreach(var participant in participants)
        {
            if(participant.Person.Living)
            {
                continue;
            }
            found = true;
        }
        return (found == stateToMatchAll);
    }

    private delegate bool InspectState(
        List<Participant> participants
    );
}
