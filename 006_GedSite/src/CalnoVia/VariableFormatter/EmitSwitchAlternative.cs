namespace CalnoVia.VariableFormatter;

/// <summary>
/// Separates two alternatives of a section.
/// </summary>
public class EmitSwitchAlternative : Emitter
{
	public EmitSwitchAlternative()
		: base(TokenType.SwitchAlternativeSeparator)
	{
	}

	public override bool Emit(FormatterContext context) => false;

	public override string ToString() => "|";
}
