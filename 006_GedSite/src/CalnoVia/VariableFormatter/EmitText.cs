using CalnoVia.Text;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// Text output as written (backslash escapes removed when the formatter removes escapes).
/// </summary>
public class EmitText : Emitter
{
	private readonly bool _hasEscapes;

	public EmitText(string text, bool hasEscapes)
		: base(TokenType.Literal)
	{
		Text = text;
		_hasEscapes = hasEscapes && text.IndexOf('\\') != -1;
	}

	public string Text { get; }

	/// <summary>Text is not a value: it returns false.</summary>
	public override bool Emit(FormatterContext context)
	{
		context.StringBuilder.Append(_hasEscapes && context.RemoveEscapes ? Text.RemoveEscapes() : Text);
		return false;
	}

	public override string ToString() => Text;
}
