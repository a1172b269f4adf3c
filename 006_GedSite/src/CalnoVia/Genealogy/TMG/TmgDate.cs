using CalnoVia.Genealogy;

namespace CalnoVia.TMG;

/// <summary>
/// Reads a TMG date field. A regular date is "1", the date as yyyymmdd (00 for an unknown
/// month or day), an old-style flag, a qualifier digit (0 exact, 1 before, 2 say, 3 circa,
/// 4 estimated, 5 after, 6 between…and, 7 or, 8 from…to), then the second date of a range as
/// yyyymmdd. An irregular date is "0" and its text; an empty field is no date.
/// </summary>
public static class TmgDate
{
	private static readonly GenDateRangeType[] Qualifiers =
	{
		GenDateRangeType.Exact, GenDateRangeType.Before, GenDateRangeType.Say, GenDateRangeType.Circa,
		GenDateRangeType.Estimated, GenDateRangeType.After, GenDateRangeType.Between, GenDateRangeType.Or,
		GenDateRangeType.FromTo,
	};

	public static GenDateRange Parse(string value)
	{
		var range = new GenDateRange();
		if (value.Length == 0)
		{
			return range;
		}
		if (value[0] != '1' || value.Length < 9)
		{
			range.RangeType = GenDateRangeType.Text;
			range.Text = value.Substring(1).Trim();
			return range;
		}
		range.Date1 = ParseDate(value, 1);
		int qualifier = value.Length > 10 && char.IsDigit(value[10]) ? value[10] - '0' : 0;
		range.RangeType = qualifier < Qualifiers.Length ? Qualifiers[qualifier] : GenDateRangeType.Exact;
		if (qualifier >= 6 && value.Length >= 19)
		{
			range.Date2 = ParseDate(value, 11);
		}
		return range;
	}

	private static GenDate ParseDate(string value, int start)
	{
		short.TryParse(value.Substring(start, 4), out short year);
		int.TryParse(value.Substring(start + 4, 2), out int month);
		int.TryParse(value.Substring(start + 6, 2), out int day);
		return year == 0 ? GenDate.Empty : new GenDate(year, month, day);
	}
}
