/*
 * Emits a participant's name, linked to the person, followed by the participant's role label in
 * parentheses unless flags suppress it. The constructor reads a witness-only flag from the
 * variable code and omit-role flags from the parameters. IsLabelOfInterest then applies these
 * flags to each participant.
 */
#region
using System;
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
#endregion
namespace GedSite.Variables;

internal sealed class PersonNameAndRoleLabelHandler : PersonValueHandler
{
    private readonly bool _forWitnessOnly;
    private readonly bool _omitRolePrincipal;
    private readonly bool _omitRoleWitness;

    public PersonNameAndRoleLabelHandler(
        FormatterContext context,
        string parameters
    )
        : base(
            context,
            parameters
        )
    {
        var currentCode = context.CurrentCode;
        // Drops a leading "A>" when the code is long enough, e.g. "A>NWRL" becomes "NWRL", so each
        // colon-separated part can be compared directly.
        if(currentCode.Length > 4
        &&currentCode.StartsWith("A>", StringComparison.OrdinalIgnoreCase))
        {
            currentCode = currentCode.Substring(2, currentCode.Length - 2);
        }
        var codeParts = currentCode.Split(':');
        for(var i = 0; i < codeParts.Length; i++)
        {
            if(codeParts[i].Equals("NWRL", StringComparison.OrdinalIgnoreCase))
            {
                _forWitnessOnly = true;
            }
        }
        // ORP and ORW may both appear, in any order and any case, e.g. "orp:ORW".
        var parameterParts = parameters.Split(':');
        for(var j = 0; j < parameterParts.Length; j++)
        {
            if(parameterParts[j].Equals("ORP", StringComparison.OrdinalIgnoreCase))
            {
                _omitRolePrincipal = true;
            }
            if(parameterParts[j].Equals("ORW", StringComparison.OrdinalIgnoreCase))
            {
                _omitRoleWitness = true;
            }
        }
    }

    public override string GetPersonValue(
        FormatterContext context,
        Participant participant
    )
    {
        var stringBuilder = new StringBuilder(64);
        // The name recorded on the participant takes precedence over the person's own name.
        var tagName = participant.Name ?? participant.Person.Name;
        _ = stringBuilder.Append(GetLinkedName(context, participant, tagName.Format(null)));
        if(IsLabelOfInterest(participant))
        {
            _ = stringBuilder.Append(" (").Append(participant.Label).Append(')');
        }
        return (stringBuilder.ToString());
    }

    private bool IsLabelOfInterest(
        Participant participant
    )
    {
        // Witness-only mode drops the label for every principal. ORP drops it only when the role
        // is "principal" (any case) or "00001".
        if(participant.IsPrincipal)
        {
            if(_forWitnessOnly)
            {
                return (false);
            }
            if(_omitRolePrincipal
            &&(participant.Role.EqualsIgnoreCase("principal")
            ||participant.Role.Equals("00001")
               ))
            {
                return (false);
            }
        }
        else if(_omitRoleWitness
        &&(participant.Role.EqualsIgnoreCase("witness")
        ||participant.Role.Equals("00002")
           ))
        {
            return (false);
        }
        // The label is shown for principals not excluded above, and for non-principals unless ORW
        // is set and the role is "witness" (any case) or "00002".
        return (true);
    }
}
