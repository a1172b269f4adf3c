namespace CalnoVia.VariableFormatter;

/// <summary>
/// The punctuation characters of a sentence language.
/// </summary>
public class PunctuationHandler : IPunctuationHandler
{
	private readonly string _punctuation;

	public PunctuationHandler(string punctuation)
	{
		_punctuation = punctuation;
	}

	public bool IsPunctuation(char c) => c != '\0' && _punctuation.IndexOf(c) != -1;
}
