using CalnoVia.VariableFormatter;

namespace CalnoVia.ApplicationSpecific;

/// <summary>
/// Opens a conditional expression: the item after it is the condition; the items up to EmitConditionalAlternate are output when it holds, the items after it up to EmitConditionalExprEnd otherwise. Without an alternate it is a conditional section (output when a variable in it has a value).
/// </summary>
public class EmitConditionalExprStart : Emitter
{
	public EmitConditionalExprStart()
		: base(TokenType.CondStart)
	{
	}

	public override bool Emit(FormatterContext context) => false;
}
