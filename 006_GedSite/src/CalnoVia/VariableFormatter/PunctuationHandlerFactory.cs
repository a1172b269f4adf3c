namespace CalnoVia.VariableFormatter;

/// <summary>
/// Gives the punctuation handler of a sentence language ("en-us", "fr"...).
/// </summary>
public static class PunctuationHandlerFactory
{
	private const string kPunctuation = ".,;:!?";
	private const string kPunctuationSpanish = ".,;:!?\u00A1\u00BF";

	public static IPunctuationHandler GetHandler(string language)
	{
		if (language != null && language.StartsWith("es", StringComparison.OrdinalIgnoreCase))
		{
			return new PunctuationHandler(kPunctuationSpanish);
		}
		return new PunctuationHandler(kPunctuation);
	}
}
