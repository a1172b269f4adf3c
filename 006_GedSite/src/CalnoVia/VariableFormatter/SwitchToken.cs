namespace CalnoVia.VariableFormatter;

/// <summary>
/// A section start that a switch parser recognised as a switch: it keeps what the parser found
/// (the parser object is reused for the next switch).
/// </summary>
public class SwitchToken : Token
{
	public SwitchToken(ISwitchParser switchParser)
		: base(TokenType.SwitchStart, switchParser.SwitchVariable)
	{
		SwitchType = switchParser.SwitchType;
		SwitchOperator = switchParser.SwitchOperator;
		SwitchVariable = switchParser.SwitchVariable ?? string.Empty;
	}

	public SwitchType SwitchType { get; }

	public string SwitchOperator { get; }

	public string SwitchVariable { get; set; }

	/// <summary>The token that names the tested variable (its text is mapped with the others).</summary>
	public Token? VariableToken { get; set; }
}
