namespace CalnoVia.VariableFormatter;

/// <summary>
/// Chooses the variant of the template to output: formatting goes on at the item index the
/// jump handler returns.
/// </summary>
public class EmitJump : Emitter
{
	private readonly IJumpHandler _jumpHandler;

	public EmitJump(IJumpHandler jumpHandler)
		: base(TokenType.None)
	{
		_jumpHandler = jumpHandler;
	}

	public int GetJumpIndex(FormatterContext context) => _jumpHandler.GetJumpIndex(context);

	public override bool Emit(FormatterContext context) => false;

	public override string ToString() => "JUMP";
}
