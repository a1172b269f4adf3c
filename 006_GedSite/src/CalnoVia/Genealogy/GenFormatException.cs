namespace CalnoVia.Genealogy;

/// <summary>Thrown when a date or lifespan format string cannot be read.</summary>
public class GenFormatException : Exception
{
	public GenFormatException(string message) : base(message)
	{
	}
}
