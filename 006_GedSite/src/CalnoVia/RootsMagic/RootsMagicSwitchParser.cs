using CalnoVia.VariableFormatter;

namespace CalnoVia.RootsMagic;

/// <summary>
/// Recognises RootsMagic's switches: &lt;op[variable]|alternative|alternative...&gt; where op is
/// % (gender), @ (living), # (plural), ! (private) or ? (has a value); the variable (optional)
/// is the person or value tested.
/// </summary>
public sealed class RootsMagicSwitchParser : ISwitchParser
{
	private const string kOperators = "%@#!?";

	public SwitchType SwitchType { get; private set; }

	public string SwitchOperator { get; private set; } = string.Empty;

	public string SwitchVariable { get; private set; } = string.Empty;

	public string AlternativeText { get; private set; } = string.Empty;

	public bool Parse(List<Token> tokens, int index, string token)
	{
		string text = token.Trim();
		if (text.Length != 1 || kOperators.IndexOf(text[0]) == -1)
		{
			SwitchType = SwitchType.None;
			return false;
		}

		SwitchType = SwitchType.RootsMagic;
		SwitchOperator = "RM" + text;
		AlternativeText = string.Empty;
		SwitchVariable = index + 2 < tokens.Count && tokens[index + 2].TokenType == TokenType.Variable
			? tokens[index + 2].Text
			: string.Empty;
		return true;
	}
}
