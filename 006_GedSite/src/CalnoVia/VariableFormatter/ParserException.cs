namespace CalnoVia.VariableFormatter;

/// <summary>
/// A template that cannot be parsed or formatted as written.
/// </summary>
public class ParserException : Exception
{
	public ParserException(string message)
		: base(message)
	{
	}

	public ParserException(string message, Exception innerException)
		: base(message, innerException)
	{
	}
}
