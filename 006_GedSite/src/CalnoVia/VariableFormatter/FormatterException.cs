namespace CalnoVia.VariableFormatter;

/// <summary>
/// Formatting a parsed template failed.
/// </summary>
public class FormatterException : Exception
{
	public FormatterException(string message)
		: base(message)
	{
	}

	public FormatterException(string message, Exception innerException)
		: base(message, innerException)
	{
	}
}
