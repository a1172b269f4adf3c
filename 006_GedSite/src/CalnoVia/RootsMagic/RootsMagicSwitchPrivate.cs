using CalnoVia.VariableFormatter;

namespace CalnoVia.RootsMagic;

/// <summary>
/// A switch on whether the person tested (the subject when none is named) is private, that is
/// living: the first alternative when private, the second (if there is one) when not.
/// </summary>
internal sealed class RootsMagicSwitchPrivate : ISwitchHandler
{
	private const string kDefaultVariable = "S";
	private const string kLivingTest = ":LIVING:T";

	private readonly RootsMagicSwitchValue _livingSwitch;

	public RootsMagicSwitchPrivate(IVariableDispatcher variableDispatcher, FormatterContext context, EmitSwitchStart emitter)
	{
		string person = emitter.SwitchVariable.Length > 0 ? new CodeAndParameters(emitter.SwitchVariable).Code : kDefaultVariable;
		_livingSwitch = new RootsMagicSwitchValue(variableDispatcher, context, emitter, person + kLivingTest);
	}

	public int ChooseAlternative(FormatterContext context) => _livingSwitch.ChooseAlternative(context);
}
