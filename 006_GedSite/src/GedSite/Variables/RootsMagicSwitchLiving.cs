using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables;

/// <summary>
/// Represents a switch based on the living status of a person.
/// </summary>
internal sealed class RootsMagicSwitchLiving : ISwitchHandler
{
	/// <summary>
	/// Initializes a new instance of the <see cref="RootsMagicSwitchLiving"/> class.
	/// </summary>
	/// <param name="variableDispatcher">The current variable dispatcher.</param>
	/// <param name="context">The context used while formatting a variable marker to produce text.</param>
	/// <param name="emitter">The emitter used in this switch block.</param>
	public RootsMagicSwitchLiving(VariableDispatcher variableDispatcher, FormatterContext context,
		EmitSwitchStart emitter)
	{
		string variable = emitter.SwitchVariable.Length > 0 ? emitter.SwitchVariable : "P1";
		variable += ":BASE";
		_handler = variableDispatcher.GetItemHandler(context, variable) as PeopleHandler;
		_alternatives = emitter.Alternatives;
	}

	/// <summary>
	/// Determines which alternative is chosen based on the context.
	/// </summary>
	/// <param name="context">The context used while formatting a variable marker to produce text.</param>
	/// <returns>The alternative index of which alternative to choose.</returns>
	public int ChooseAlternative(FormatterContext context)
	{
		List<Participant> participants = _handler!.GetParticipants(context);
		if (participants.Count == 1)
			return ChooseAlternativeSingle(participants[0]);
		if (participants.Count > 1)
			return ChooseAlternativeMultiple(participants);
		return kAltSkip;
	}

	private int ChooseAlternativeSingle(Participant participant)
	{
		if (participant.Person.Living)
			return kAltAllLiving - 1;
		if (_alternatives <= 1)
			return kAltSkip;
		return kAltNotAllLiving - 1;
	}

	private int ChooseAlternativeMultiple(List<Participant> participants)
	{
		int living = 0;
		int max = participants.Count;
		for (int ix = 0; ix < max; ix++)
		{
			if (participants[ix].Person.Living)
				living++;
		}
		if (living == max)
			return kAltAllLiving - 1;
		if (_alternatives <= 1)
			return kAltSkip;
		return kAltNotAllLiving - 1;
	}

	private readonly PeopleHandler? _handler;
	private readonly int _alternatives;

	private const int kAltSkip = -1;
	private const int kAltAllLiving = 1;
	private const int kAltNotAllLiving = 2;
}
