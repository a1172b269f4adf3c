namespace CalnoVia.Genealogy;

/// <summary>A genealogy date: one date, a date with a qualifier ("about 1850", "before 1900"), a range of
/// two dates ("between 1800 and 1810", "from 1800 to 1810", "1800 or 1801"), or text that is not a date.</summary>
public sealed class GenDateRange : IComparable<GenDateRange>
{
	/// <summary>An empty date.</summary>
	public GenDateRange()
	{
	}

	/// <summary>The day of the date and time.</summary>
	public GenDateRange(DateTime dateTime) : this((short)dateTime.Year, dateTime.Month, dateTime.Day)
	{
	}

	/// <summary>A date of which month and day may be 0 (unknown).</summary>
	public GenDateRange(short year, int month, int day)
	{
		Date1 = new GenDate(year, month, day);
	}

	/// <summary>The date of the date and time, as far as it is known.</summary>
	public GenDateRange(DateTimeDepth dateTimeDepth)
	{
		DateTime dt = dateTimeDepth.DateTime;
		Date1 = dateTimeDepth.Depth switch
		{
			DateDepth.Unknown => GenDate.Empty,
			DateDepth.Year => new GenDate((short)dt.Year, 0, 0),
			DateDepth.Month => new GenDate((short)dt.Year, dt.Month, 0),
			_ => new GenDate((short)dt.Year, dt.Month, dt.Day),
		};
	}

	public GenDateRangeType RangeType { get; set; }

	public GenDate Date1 { get; set; } = GenDate.Empty;

	/// <summary>The second date of Between, FromTo and Or; else empty.</summary>
	public GenDate Date2 { get; set; } = GenDate.Empty;

	/// <summary>The text of a date that is not a date (Text), or the phrase of an interpreted date.</summary>
	public string Text { get; set; } = string.Empty;

	public bool IsEmpty => Date1.IsEmpty && Date2.IsEmpty && Text.Length == 0;

	/// <summary>true for a date that was read as a date (not empty, not text).</summary>
	public bool IsRegular => RangeType != GenDateRangeType.Text && !(Date1.IsEmpty && Date2.IsEmpty);

	/// <summary>The first known date: Date1, or Date2 of "to 1810".</summary>
	private GenDate First => Date1.IsEmpty ? Date2 : Date1;

	/// <summary>The year of the first known date; 0 when none.</summary>
	public short Year => IsRegular ? First.Year : (short)0;

	public DateDepth Depth => IsRegular ? First.Depth : DateDepth.Unknown;

	private static bool IsTwoDateType(GenDateRangeType type) =>
		type is GenDateRangeType.Between or GenDateRangeType.FromTo or GenDateRangeType.Or;

	/// <summary>The same date with months and days left out.</summary>
	public GenDateRange ToYearOnly() => new GenDateRange
	{
		RangeType = RangeType,
		Date1 = Date1.ToYearOnly(),
		Date2 = Date2.ToYearOnly(),
		Text = Text,
	};

	/// <summary>The date written with the format, the first date's words and the second date's words.</summary>
	public string Format(GenDateFormat format, IGenDateFormatInformation date1Information, IGenDateFormatInformation date2Information)
	{
		if (!IsRegular)
		{
			return RangeType == GenDateRangeType.Text ? Text : string.Empty;
		}
		string date1 = Date1.IsEmpty ? string.Empty : format.Format(Date1, date1Information);
		if (!IsTwoDateType(RangeType))
		{
			return Join(date1Information.GetModifier(RangeType), date1);
		}
		string date2 = Date2.IsEmpty ? string.Empty : format.Format(Date2, date2Information);
		string first = date1.Length == 0 ? string.Empty : Join(date1Information.GetModifier(RangeType), date1);
		string second = date2.Length == 0 ? string.Empty : Join(date2Information.GetModifier(RangeType), date2);
		return Join(first, second);
	}

	/// <summary>The date in English in the default format ("12 Jan 1900").</summary>
	public string Format() =>
		Format(GenDateFormat.Default, DateInformationFromStrings.EnglishDate1, DateInformationFromStrings.EnglishDate2);

	/// <summary>The year of the first known date, after the word of a one-date qualifier ("about 1850").</summary>
	public string FormatYear(GenDateFormat format, IGenDateFormatInformation dateInformation)
	{
		if (!IsRegular)
		{
			return string.Empty;
		}
		string year = format.ToYearOnly().Format(First, dateInformation);
		return IsTwoDateType(RangeType) ? year : Join(dateInformation.GetModifier(RangeType), year);
	}

	public string FormatYear(IGenDateFormatInformation dateInformation) => FormatYear(GenDateFormat.Default, dateInformation);

	/// <summary>The year of the first known date alone.</summary>
	public string FormatYearOnly(IGenDateFormatInformation dateInformation) =>
		IsRegular ? GenDateFormat.Default.ToYearOnly().Format(First, dateInformation) : string.Empty;

	/// <summary>Whole years from the start date to this date; not computable unless both are dates, and exact
	/// only when both are plain dates known to the day.</summary>
	public YearsDifference YearsSince(GenDateRange start)
	{
		if (!IsRegular || !start.IsRegular)
		{
			return new YearsDifference(false, 0, false);
		}
		GenDate from = start.First;
		GenDate to = First;
		int years = to.NewStyleYear - from.NewStyleYear;
		if (from.Month > 0 && to.Month > 0 && (to.Month < from.Month || (to.Month == from.Month && to.Day < from.Day)))
		{
			years--;
		}
		if (years < 0)
		{
			return new YearsDifference(false, 0, false);
		}
		bool isExact = RangeType == GenDateRangeType.Exact && start.RangeType == GenDateRangeType.Exact
			&& to.Depth == DateDepth.Day && from.Depth == DateDepth.Day;
		return new YearsDifference(true, years, isExact);
	}

	/// <summary>Sorts by the first known date; empty and text dates sort first, "before" a date just before
	/// it and "after" a date just after it, then by the second date.</summary>
	public int CompareTo(GenDateRange? other)
	{
		if (other is null)
		{
			return 1;
		}
		int result = IsRegular.CompareTo(other.IsRegular);
		if (result != 0 || !IsRegular)
		{
			return result;
		}
		result = First.CompareTo(other.First);
		if (result == 0)
		{
			result = SortRank(RangeType).CompareTo(SortRank(other.RangeType));
		}
		return result == 0 ? Date2.CompareTo(other.Date2) : result;
	}

	private static int SortRank(GenDateRangeType type) =>
		type == GenDateRangeType.Before ? -1 : type == GenDateRangeType.After ? 1 : 0;

	public static bool operator <(GenDateRange a, GenDateRange b) => a.CompareTo(b) < 0;

	public static bool operator >(GenDateRange a, GenDateRange b) => a.CompareTo(b) > 0;

	public override string ToString() => Format();

	private static string Join(string a, string b) => a.Length == 0 ? b : b.Length == 0 ? a : a + " " + b;

	/// <summary>An age or a time span in whole years.</summary>
	public readonly struct YearsDifference
	{
		public YearsDifference(bool isComputable, int years, bool isExact)
		{
			IsComputable = isComputable;
			Years = years;
			IsExact = isExact;
		}

		public bool IsComputable { get; }

		public int Years { get; }

		/// <summary>false when a date is only a year or month, or has a qualifier.</summary>
		public bool IsExact { get; }
	}
}
