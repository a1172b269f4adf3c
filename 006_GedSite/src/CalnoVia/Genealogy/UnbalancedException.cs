namespace CalnoVia.Genealogy;

/// <summary>
/// A sentence template whose brackets or quotes do not pair up.
/// </summary>
public class UnbalancedException : Exception
{
	public UnbalancedException(string message) : base(message)
	{
	}

	public UnbalancedException(string message, Exception innerException) : base(message, innerException)
	{
	}
}
