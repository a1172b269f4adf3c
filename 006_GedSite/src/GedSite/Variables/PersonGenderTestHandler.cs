/*
 * A condition handler that tests a single participant's gender against the letter at the end of
 * the current variable code. It yields no text.
 */
#region
using System;
using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;
#endregion
namespace GedSite.Variables;

internal sealed class PersonGenderTestHandler : PersonValueHandler
{
    private readonly char _genderToMatch;

    public PersonGenderTestHandler(
        FormatterContext context,
        string parameters
    )
        : base(
            context,
            parameters
        )
    {
        var currentCode = context.CurrentCode;
        // The last character of the code is the gender to match; e.g. a code ending in 'F' matches
        // persons whose Gender equals 'F'.
        _genderToMatch = currentCode[currentCode.Length - 1];
    }

    public override bool MultipleParticipants(
        FormatterContext context,
        List<Participant> participants
    )
    {
        // A list of participants never satisfies this test.
        return (false);
    }

    public override bool OneParticipant(
        FormatterContext context,
        Participant participant
    )
    {
        return (participant.Person.Gender.Equals(_genderToMatch));
    }

    public override string GetPersonValue(
        FormatterContext context,
        Participant participant
    )
    {
        return (string.Empty);
    }
}
