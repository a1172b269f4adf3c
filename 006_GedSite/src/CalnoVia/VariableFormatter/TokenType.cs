namespace CalnoVia.VariableFormatter;

/// <summary>
/// The kinds of token a template is split into. Each dialect parser names the token characters
/// of its own syntax; names that play the same part in the formatter share one value, so that
/// one parser base turns every dialect into the same emitters.
/// </summary>
public enum TokenType
{
	/// <summary>A token that produces nothing.</summary>
	None,
	Empty = None,
	Ignore = None,

	/// <summary>Text as the lexer found it (a variable's name when it stands between a
	/// <see cref="Variable"/> opener and a <see cref="Brace"/>).</summary>
	Text,

	/// <summary>Text output as it stands.</summary>
	Literal,

	/// <summary>A variable reference: its text is the variable code and parameters.</summary>
	Variable,
	VariableName = Variable,
	Member = Variable,
	Symbol = Variable,
	Reference = Variable,

	/// <summary>A variable's options.</summary>
	VariableOption,

	/// <summary>A function call (a variable whose text starts with '=').</summary>
	Function,
	FunctionCall = Function,

	/// <summary>The character that closes a <see cref="Variable"/> opener.</summary>
	Brace,

	/// <summary>Opens a variable: the text up to <see cref="VariableEnd"/> is its code.</summary>
	VariableStart,
	StartVariableToken = VariableStart,

	/// <summary>Closes a variable.</summary>
	VariableEnd,
	EndVariableToken = VariableEnd,

	/// <summary>Opens a variable written &lt;name&gt; (RootsTrust); in such a dialect plain
	/// text is <see cref="Literal"/>.</summary>
	SwitchOpen,

	/// <summary>Closes a variable opened by <see cref="SwitchOpen"/>.</summary>
	SwitchClose,

	/// <summary>Opens a conditional section or a switch.</summary>
	SwitchStart,
	SwitchOrAppendToken = SwitchStart,
	VariableOpen = SwitchStart,
	IfOpen = SwitchStart,
	NoteStart = SwitchStart,
	SuppressBegin = SwitchStart,

	/// <summary>Separates the alternatives of a section or switch.</summary>
	SwitchAlternativeSeparator,
	AlternateToken = SwitchAlternativeSeparator,
	VariableClose = SwitchAlternativeSeparator,
	Delimiter = SwitchAlternativeSeparator,

	/// <summary>Closes a conditional section or a switch.</summary>
	SwitchEnd,
	EndToken = SwitchEnd,
	ParenClose = SwitchEnd,
	NoteEnd = SwitchEnd,
	SuppressEnd = SwitchEnd,

	/// <summary>The variable a switch tests.</summary>
	SwitchVariable,

	/// <summary>Opens a conditional expression (first item the condition, then the text for
	/// true, <see cref="CondMid"/>, the text for false).</summary>
	CondStart,

	/// <summary>Separates the two parts of a conditional expression.</summary>
	CondMid,

	/// <summary>Closes a conditional expression.</summary>
	CondEnd,
}
