using System.Text;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// A variable: the dispatcher finds the handler for its code, which writes its value.
/// "+:text" is the separator between listed items: its text is written only when something has
/// been written before it (it is not a value).
/// </summary>
public class EmitVariable : Emitter
{
	private const string kSeparatorCode = "+";

	public EmitVariable(string variableText)
		: base(TokenType.Variable)
	{
		VariableText = variableText ?? string.Empty;
	}

	public string VariableText { get; }

	public override bool Emit(FormatterContext context)
	{
		if (VariableText.StartsWith(kSeparatorCode, StringComparison.Ordinal)
			&& (VariableText.Length == 1 || VariableText[1] == ':'))
		{
			if (context.StringBuilder.Length > context.StartLength && VariableText.Length > 2)
			{
				context.StringBuilder.Append(VariableText.Substring(2));
			}
			return false;
		}

		// After a word the value takes its prefix ("on 1 Jan 1900", "in Leeds") with the space
		// before it, which replaces the spaces written before the variable.
		StringBuilder sb = context.StringBuilder;
		int mark = sb.Length;
		IVariableHandler handler = context.VariableDispatcher.GetItemHandler(context, VariableText);
		handler.IncludePrefix = mark > context.StartLength && char.IsWhiteSpace(sb[mark - 1]);
		bool hasValue = handler.Emit(context, VariableText);
		if (handler.IncludePrefix && sb.Length > mark && sb[mark] == ' ')
		{
			int start = mark;
			while (start > context.StartLength && char.IsWhiteSpace(sb[start - 1]))
			{
				start--;
			}
			sb.Remove(start, mark - start);
		}
		return hasValue;
	}

	public override string ToString() => "[" + VariableText + "]";
}
