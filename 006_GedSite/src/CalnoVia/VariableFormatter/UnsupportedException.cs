namespace CalnoVia.VariableFormatter;

/// <summary>
/// A template uses a variable or function that is not supported.
/// </summary>
public class UnsupportedException : Exception
{
	public UnsupportedException(string message)
		: base(message)
	{
	}
}
