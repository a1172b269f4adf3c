using CalnoVia.VariableFormatter;

namespace CalnoVia.ApplicationSpecific;

/// <summary>
/// Separates the two parts of a conditional expression.
/// </summary>
public class EmitConditionalAlternate : Emitter
{
	public EmitConditionalAlternate()
		: base(TokenType.CondMid)
	{
	}

	public override bool Emit(FormatterContext context) => false;
}
