/*
 * Writes nothing and reports no value; the formatter uses its position only to find where a
 * section ends.
 */
namespace CalnoVia.VariableFormatter;

/// <summary>
/// Closes a section.
/// </summary>
public class EmitSwitchEnd : Emitter
{
	public EmitSwitchEnd()
		: base(TokenType.SwitchEnd)
	{
	}

	public override bool Emit(FormatterContext context) => false;

	public override string ToString() => ">";
}
