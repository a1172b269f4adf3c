namespace CalnoVia.VariableFormatter;

/// <summary>
/// Text output as written (its escapes removed when the formatter removes escapes).
/// </summary>
public class EmitText : Emitter
{
	public EmitText(string text, string unescapedText)
		: base(TokenType.Literal)
	{
		Text = text;
		UnescapedText = unescapedText;
	}

	/// <summary>The text as written.</summary>
	public string Text { get; }

	/// <summary>The text without its escapes.</summary>
	public string UnescapedText { get; }

	/// <summary>Text is not a value: it returns false.</summary>
	public override bool Emit(FormatterContext context)
	{
		context.StringBuilder.Append(context.RemoveEscapes ? UnescapedText : Text);
		return false;
	}

	public override string ToString() => Text;
}
