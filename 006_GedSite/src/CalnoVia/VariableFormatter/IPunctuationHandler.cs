namespace CalnoVia.VariableFormatter;

/// <summary>
/// Knows the punctuation of a sentence language.
/// </summary>
public interface IPunctuationHandler
{
	bool IsPunctuation(char c);
}
