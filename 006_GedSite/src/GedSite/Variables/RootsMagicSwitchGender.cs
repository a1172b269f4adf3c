using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables;

/// <summary>
/// Represents a switch based on the gender of a person.
/// </summary>
internal sealed class RootsMagicSwitchGender : ISwitchHandler
{
	/// <summary>
	/// Initializes a new instance of the <see cref="RootsMagicSwitchGender"/> class.
	/// </summary>
	/// <param name="variableDispatcher">The current variable dispatcher.</param>
	/// <param name="context">The context used while formatting a variable marker to produce text.</param>
	/// <param name="emitter">The emitter used in this switch block.</param>
	public RootsMagicSwitchGender(VariableDispatcher variableDispatcher, FormatterContext context, EmitSwitchStart emitter)
	{
		string variable = emitter.SwitchVariable.Length > 0 ? emitter.SwitchVariable : "S";
		variable += ":BASE";
		_handler = variableDispatcher.GetItemHandler(context, variable) as PeopleHandler;
		_alternatives = emitter.Alternatives;
	}

	/// <summary>
	/// Determines which alternative is choosed based on the context.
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
		return participant.Person.Gender switch
		{
			'M' => kAltMale,
			'F' => _alternatives > 1 ? kAltFemale : kAltSkip,
			'U' => _alternatives > 2 ? kAltUnknown : kAltSkip,
			_ => kAltMale,
		};
	}

	private int ChooseAlternativeMultiple(List<Participant> participants)
	{
		if (_alternatives < 4)
			return kAltSkip;
		if (_alternatives == 4)
			return kAltMultAll - 1;
		int males = 0;
		int females = 0;
		int unknown = 0;
		int max = participants.Count;
		for (int ix = 0; ix < max; ix++)
		{
			switch (participants[ix].Person.Gender)
			{
				case 'M': males++; break;
				case 'F': females++; break;
				case 'U': unknown++; break;
			}
		}
		if (males == max)
			return kAltMultMale - 1;
		if (females == max)
		{
			if (_alternatives >= 5)
				return kAltMultFemale - 1;
			return kAltSkip;
		}
		if (_alternatives == 6)
			return kAltMultMixed - 1;
		return kAltSkip;
	}

	private readonly PeopleHandler? _handler;
	private readonly int _alternatives;
	private const int kAltSkip = -1;
	private const int kAltMaleUnknown = 0;
	private const int kAltMale = kAltMaleUnknown;
	private const int kAltFemale = 1;
	private const int kAltUnknown = 2;
	private const int kAltMultAll = 4;
	private const int kAltMultMale = kAltMultAll;
	private const int kAltMultFemale = 5;
	private const int kAltMultMixed = 6;
}
