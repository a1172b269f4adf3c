namespace CalnoVia.Genealogy;

/// <summary>How much of a date or time is known, from nothing to fractions of a second.</summary>
public enum DateDepth
{
	Unknown,
	Year,
	Month,
	Day,
	Seconds,
	Fractions,
}
