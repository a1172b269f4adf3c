namespace CalnoVia.VariableFormatter;

/// <summary>
/// Recognises a switch at a section start. <see cref="Parse"/> gets the token list, the index of
/// the section start and the text of the token after it.
/// </summary>
public interface ISwitchParser
{
	SwitchType SwitchType { get; }

	string SwitchOperator { get; }

	string SwitchVariable { get; }

	/// <summary>What is left of the token's text after the switch operator.</summary>
	string AlternativeText { get; }

	bool Parse(List<Token> tokens, int index, string token);
}
