/*
 * Turns a GEDCOM date value into a GenDateRange. Parse clears the range it is given, removes
 * calendar escapes and passes the text to TryParseRange, which picks the form from the first word.
 * TryParseTwo splits two-date forms, TryParseDate reads each single date and Make checks the
 * numbers. The helpers write into the shared range as they go, so when no form matches, Parse
 * resets the range to Text.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace CalnoVia.Genealogy;

/// <summary>Reads a GEDCOM date value into a <see cref="GenDateRange"/>.</summary>
/// <remarks>Reads "12 JAN 1900", "JAN 1900", "1900", dual years "1700/01", "B.C." years, the qualifiers ABT, CAL,
/// EST (and about, circa, c., say), BEF, AFT, INT … (phrase), the ranges BET … AND …, FROM … TO …, FROM …, TO …
/// and … OR …, a "(phrase)", and ISO dates "1900-01-12". Month names and keywords may be in any case; a
/// calendar escape such as @#DGREGORIAN@ is skipped. A value that is none of these is kept as text.</remarks>
public sealed class GenDateParser
{
	private static readonly string[] kMonths = { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" };
	/// <summary>
	/// Each escape becomes a space so that the words on either side stay apart.
	/// </summary>
	private static readonly Regex kEscape = new Regex(@"@#D[^@]*@", RegexOptions.Compiled);
	/// <summary>
	/// A year of 3 or 4 digits, then a month, then an optional day; "1900-01" gives a month date
	/// with day 0.
	/// </summary>
	private static readonly Regex kIso = new Regex(@"^(\d{3,4})-(\d{1,2})(?:-(\d{1,2}))?$", RegexOptions.Compiled);
	/// <summary>
	/// A year of up to 4 digits with an optional two-digit suffix: "1700/01" matches as 1700 and
	/// 01.
	/// </summary>
	private static readonly Regex kYear = new Regex(@"^(\d{1,4})(?:/(\d{2}))?$", RegexOptions.Compiled);

	private static readonly Dictionary<string, GenDateRangeType> kQualifiers = new(StringComparer.OrdinalIgnoreCase)
	{
		["ABT"] = GenDateRangeType.About, ["ABOUT"] = GenDateRangeType.About,
		["CIRCA"] = GenDateRangeType.Circa, ["C."] = GenDateRangeType.Circa, ["CA."] = GenDateRangeType.Circa,
		["CA"] = GenDateRangeType.Circa, ["SAY"] = GenDateRangeType.Say,
		["EST"] = GenDateRangeType.Estimated, ["CAL"] = GenDateRangeType.Calculated,
		["BEF"] = GenDateRangeType.Before, ["BEFORE"] = GenDateRangeType.Before,
		["AFT"] = GenDateRangeType.After, ["AFTER"] = GenDateRangeType.After,
		["INT"] = GenDateRangeType.Interpreted,
	};

	/// <summary>Sets the range to the value's date and returns it.</summary>
	public GenDateRange Parse(GenDateRange range, string value)
	{
		// The range may be reused, so every field is cleared before anything is read.
		range.RangeType = GenDateRangeType.Exact;
		range.Date1 = GenDate.Empty;
		range.Date2 = GenDate.Empty;
		range.Text = string.Empty;
		string text = kEscape.Replace(value ?? string.Empty, " ").Trim();
		if (text.Length == 0)
		{
			// An empty or all-escape value returns an Exact range with no dates and no text.
			return range;
		}
		if (!TryParseRange(range, text))
		{
			// TryParseRange may already have set RangeType or an INT phrase, so the dates are
			// cleared again and the text replaces the phrase; "(unknown)" is kept as "unknown".
			range.RangeType = GenDateRangeType.Text;
			range.Date1 = GenDate.Empty;
			range.Date2 = GenDate.Empty;
			range.Text = text.StartsWith("(") && text.EndsWith(")") ? text.Substring(1, text.Length - 2).Trim() : text;
		}
		return range;
	}

	private static bool TryParseRange(GenDateRange range, string text)
	{
		// Text is trimmed and not empty, so words[0] always exists.
		string[] words = text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		string first = words[0].ToUpperInvariant();
		string rest = string.Join(" ", words.Skip(1));
		if (first is "BET" or "BETWEEN")
		{
			return TryParseTwo(range, GenDateRangeType.Between, rest, "AND", false);
		}
		if (first == "FROM")
		{
			return TryParseTwo(range, GenDateRangeType.FromTo, rest, "TO", true);
		}
		if (first == "TO")
		{
			range.RangeType = GenDateRangeType.FromTo;
			// "TO 1810" leaves Date1 empty and puts the date in Date2.
			return TryParseDate(rest, out GenDate date2) && Set(range, GenDate.Empty, date2);
		}
		if (kQualifiers.TryGetValue(first, out GenDateRangeType type))
		{
			range.RangeType = type;
			if (type == GenDateRangeType.Interpreted)
			{
				// "INT 1900 (as recorded)" keeps "as recorded" as Text and reads "1900" as the
				// date; without a closing parenthesis the whole rest is read as the date.
				int open = rest.IndexOf('(');
				if (open >= 0 && rest.EndsWith(")"))
				{
					range.Text = rest.Substring(open + 1, rest.Length - open - 2).Trim();
					rest = rest.Substring(0, open).Trim();
				}
			}
			return TryParseDate(rest, out GenDate date) && Set(range, date, GenDate.Empty);
		}
		// This is tried on the whole text because OR has no leading keyword; "1800 OR 1801" gives
		// Date1 1800 and Date2 1801.
		if (TryParseTwo(range, GenDateRangeType.Or, text, "OR", false))
		{
			return true;
		}
		// A failed OR attempt has set RangeType to Or, so it is set back here.
		range.RangeType = GenDateRangeType.Exact;
		return TryParseDate(text, out GenDate exact) && Set(range, exact, GenDate.Empty);
	}

	private static bool TryParseTwo(GenDateRange range, GenDateRangeType type, string text, string separator, bool secondOptional)
	{
		range.RangeType = type;
		// The separator only splits when whitespace surrounds it, in any case; "1800 AND 1810"
		// gives two parts, while a third part fails the parse.
		string[] parts = Regex.Split(text, @"\s+" + separator + @"\s+", RegexOptions.IgnoreCase);
		// Only FROM accepts one date, which goes in Date1.
		if (parts.Length == 1 && secondOptional)
		{
			return TryParseDate(text, out GenDate only) && Set(range, only, GenDate.Empty);
		}
		return parts.Length == 2 && TryParseDate(parts[0], out GenDate date1) && TryParseDate(parts[1], out GenDate date2)
			&& Set(range, date1, date2);
	}

	/// <summary>
	/// Set always returns true so that it can end a chain of &amp;&amp; tests.
	/// </summary>
	private static bool Set(GenDateRange range, GenDate date1, GenDate date2)
	{
		range.Date1 = date1;
		range.Date2 = date2;
		return true;
	}

	/// <summary>Reads [[day] month] year[/yy] [B.C.], or an ISO date.</summary>
	private static bool TryParseDate(string text, out GenDate date)
	{
		date = GenDate.Empty;
		Match iso = kIso.Match(text.Trim());
		if (iso.Success)
		{
			int isoMonth = int.Parse(iso.Groups[2].Value);
			int isoDay = iso.Groups[3].Success ? int.Parse(iso.Groups[3].Value) : 0;
			return Make(int.Parse(iso.Groups[1].Value), isoMonth, isoDay, false, false, out date);
		}
		var words = text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		bool bc = false;
		// A trailing "B.C.", "BC" or "BCE" is removed only when other words remain, so "BC" alone
		// is not a year.
		if (words.Count > 1 && words[words.Count - 1].Replace(".", string.Empty).ToUpperInvariant() is "BC" or "BCE")
		{
			bc = true;
			words.RemoveAt(words.Count - 1);
		}
		// At most three words: day, month, year.
		if (words.Count is 0 or > 3)
		{
			return false;
		}
		Match year = kYear.Match(words[words.Count - 1]);
		if (!year.Success)
		{
			return false;
		}
		int month = 0, day = 0;
		if (words.Count > 1)
		{
			string name = words[words.Count - 2].TrimEnd('.', ',').ToUpperInvariant();
			// A month matches on its first three letters, so "Sept." becomes SEPT, which matches
			// SEP and gives 9; no match gives -1 + 1 = 0.
			month = Array.FindIndex(kMonths, m => name.Length >= 3 && m == name.Substring(0, 3)) + 1;
			if (month == 0)
			{
				return false;
			}
		}
		// NumberStyles.None takes digits only, so signs and spaces are refused.
		if (words.Count == 3 && !int.TryParse(words[0].TrimEnd('.', ','), NumberStyles.None, CultureInfo.InvariantCulture, out day))
		{
			return false;
		}
		// "1799/00" is dual because (1799 + 1) % 100 = 0; a suffix that does not match the next
		// year is ignored, and the year is read alone.
		bool dual = year.Groups[2].Success && int.Parse(year.Groups[2].Value) == (int.Parse(year.Groups[1].Value) + 1) % 100;
		return Make(int.Parse(year.Groups[1].Value), month, day, dual, bc, out date);
	}

	private static bool Make(int year, int month, int day, bool dual, bool bc, out GenDate date)
	{
		date = GenDate.Empty;
		// Rejects year 0, a month above 12, a day above 31, and a day with no month.
		if (year == 0 || month > 12 || day > 31 || (day > 0 && month == 0))
		{
			return false;
		}
		// A B.C. year is stored as a negative year.
		date = new GenDate((short)(bc ? -year : year), month, day, dual);
		return true;
	}
}
