namespace CalnoVia.VariableFormatter;

/// <summary>
/// The end of a template (or of one of its variants): formatting stops here.
/// </summary>
public class EmitEnd : Emitter
{
	public EmitEnd()
		: base(TokenType.None)
	{
	}

	public override bool Emit(FormatterContext context) => false;

	public override string ToString() => "END";
}
