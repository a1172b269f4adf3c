using CalnoVia.VariableFormatter;

namespace CalnoVia.ApplicationSpecific;

/// <summary>
/// Closes a conditional expression.
/// </summary>
public class EmitConditionalExprEnd : Emitter
{
	public EmitConditionalExprEnd()
		: base(TokenType.CondEnd)
	{
	}

	public override bool Emit(FormatterContext context) => false;
}
