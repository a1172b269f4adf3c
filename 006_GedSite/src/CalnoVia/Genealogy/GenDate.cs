namespace CalnoVia.Genealogy;

/// <summary>One calendar date of which the day, or the day and month, may be unknown.</summary>
/// <remarks>A year before the common era is negative. A dual year ("1700/01", a date between 1 January and
/// 24 March before the calendar change) keeps the old-style year and sorts by the new-style year.</remarks>
public sealed class GenDate : IComparable<GenDate>
{
	internal static readonly GenDate Empty = new GenDate(0, 0, 0);

	/// <summary>The date that stands for an unknown date when dates are sorted.</summary>
	public static readonly GenDateRange genDefaultDate = new GenDateRange();

	/// <summary>Reads GEDCOM date values.</summary>
	public static readonly GenDateParser genDateParser = new GenDateParser();

	public GenDate(short year, int month, int day, bool isDualYear = false)
	{
		Year = year;
		Month = month;
		Day = day;
		IsDualYear = isDualYear;
	}

	public short Year { get; }

	/// <summary>1 to 12; 0 when unknown.</summary>
	public int Month { get; }

	/// <summary>1 to 31; 0 when unknown.</summary>
	public int Day { get; }

	public bool IsDualYear { get; }

	public bool IsEmpty => Year == 0;

	public DateDepth Depth => IsEmpty ? DateDepth.Unknown : Day > 0 ? DateDepth.Day : Month > 0 ? DateDepth.Month : DateDepth.Year;

	/// <summary>The year that the date sorts by.</summary>
	public int NewStyleYear => IsDualYear ? Year + 1 : Year;

	public GenDate ToYearOnly() => new GenDate(Year, 0, 0, IsDualYear);

	public int CompareTo(GenDate? other)
	{
		if (other is null)
		{
			return 1;
		}
		int result = NewStyleYear.CompareTo(other.NewStyleYear);
		if (result == 0)
		{
			result = Month.CompareTo(other.Month);
		}
		return result == 0 ? Day.CompareTo(other.Day) : result;
	}

	public override string ToString() => $"{Year:0000}-{Month:00}-{Day:00}";
}
