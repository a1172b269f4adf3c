namespace CalnoVia.Genealogy;

/// <summary>A date and time with how much of it is known, such as a record's change date.</summary>
public sealed class DateTimeDepth
{
	public DateTimeDepth(DateTime dateTime, DateDepth depth)
	{
		DateTime = dateTime;
		Depth = depth;
	}

	public DateTime DateTime { get; }

	public DateDepth Depth { get; }
}
