namespace CalnoVia.VariableFormatter;

/// <summary>
/// One token of a template: its kind and, for text and variables, its text.
/// </summary>
public class Token
{
	/// <summary>A text token.</summary>
	public Token(string text)
		: this(TokenType.Text, text)
	{
	}

	public Token(TokenType tokenType)
		: this(tokenType, string.Empty)
	{
	}

	public Token(TokenType tokenType, string text)
	{
		TokenType = tokenType;
		Text = text ?? string.Empty;
	}

	public TokenType TokenType { get; set; }

	public string Text { get; set; }

	public override string ToString() => $"{TokenType} '{Text}'";
}
