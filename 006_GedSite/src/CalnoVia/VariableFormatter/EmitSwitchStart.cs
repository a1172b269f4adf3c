namespace CalnoVia.VariableFormatter;

/// <summary>
/// Opens a section: the items up to the matching <see cref="EmitSwitchEnd"/>, in alternatives
/// split by <see cref="EmitSwitchAlternative"/>. With a switch operator, the dispatcher's switch
/// handler chooses the alternative; without one, the first alternative in which a variable has a
/// value is output, and none when no alternative has one.
/// </summary>
public class EmitSwitchStart : Emitter
{
	public EmitSwitchStart(string switchOperator, string switchVariable, SwitchType switchType)
		: base(TokenType.SwitchStart)
	{
		SwitchOperator = switchOperator ?? string.Empty;
		SwitchVariable = switchVariable ?? string.Empty;
		SwitchType = switchType;
	}

	public string SwitchOperator { get; }

	public string SwitchVariable { get; }

	public SwitchType SwitchType { get; }

	/// <summary>The number of alternatives in the section.</summary>
	public int Alternatives { get; internal set; } = 1;

	public bool IsSwitch => SwitchOperator.Length > 0;

	public override bool Emit(FormatterContext context) => false;

	public override string ToString() => IsSwitch ? $"<{SwitchOperator}[{SwitchVariable}]" : "<";
}
