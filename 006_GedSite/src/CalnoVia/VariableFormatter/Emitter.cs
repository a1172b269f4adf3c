namespace CalnoVia.VariableFormatter;

/// <summary>
/// Base of the items a parser makes from a template's tokens.
/// </summary>
public abstract class Emitter : IEmitter
{
	protected Emitter(TokenType tokenType)
	{
		TokenType = tokenType;
	}

	/// <summary>The kind of token the item was made from.</summary>
	public TokenType TokenType { get; }

	/// <summary>Writes the item's text; true when it had a value.</summary>
	public abstract bool Emit(FormatterContext context);

	public override string ToString() => TokenType.ToString();
}
