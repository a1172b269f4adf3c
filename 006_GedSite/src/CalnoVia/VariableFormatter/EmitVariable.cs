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

		IVariableHandler handler = context.VariableDispatcher.GetItemHandler(context, VariableText);
		return handler.Emit(context, VariableText);
	}

	public override string ToString() => "[" + VariableText + "]";
}
