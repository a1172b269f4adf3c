using CalnoVia.Properties;

namespace CalnoVia.Genealogy;

/// <summary>The date words of the book's language, read from the strings-dates-* properties.</summary>
/// <remarks>A month is "full name||short name" (strings-dates-months.m01 to m12). A qualifier is
/// "first date's word||second date's word" (strings-dates-modifiers): m02 before, m03 after, m04 about,
/// m05 estimated, m06 calculated, m07 say, m08 circa, m09 between/and, m10 from/to, m11 or (second date only),
/// m13 interpreted. The first date's information takes the first parts, the second date's the second parts.</remarks>
public sealed class DateInformationFromStrings : IGenDateFormatInformation
{
	private static readonly Dictionary<GenDateRangeType, string> kModifierKeys = new()
	{
		[GenDateRangeType.Before] = "m02",
		[GenDateRangeType.After] = "m03",
		[GenDateRangeType.About] = "m04",
		[GenDateRangeType.Estimated] = "m05",
		[GenDateRangeType.Calculated] = "m06",
		[GenDateRangeType.Say] = "m07",
		[GenDateRangeType.Circa] = "m08",
		[GenDateRangeType.Between] = "m09",
		[GenDateRangeType.FromTo] = "m10",
		[GenDateRangeType.Or] = "m11",
		[GenDateRangeType.Interpreted] = "m13",
	};

	private static readonly string[] kEnglishMonths =
	{
		"January||Jan", "February||Feb", "March||Mar", "April||Apr", "May||May", "June||Jun",
		"July||Jul", "August||Aug", "September||Sep", "October||Oct", "November||Nov", "December||Dec",
	};

	private static readonly Dictionary<string, string> kEnglishModifiers = new()
	{
		["m02"] = "before", ["m03"] = "after", ["m04"] = "about", ["m05"] = "estimated", ["m06"] = "calculated",
		["m07"] = "say", ["m08"] = "circa", ["m09"] = "between||and", ["m10"] = "from||to", ["m11"] = "||or",
		["m13"] = "interpreted",
	};

	/// <summary>English words, for dates written without a book's properties.</summary>
	public static readonly DateInformationFromStrings EnglishDate1 = new(key => English(key), false);
	public static readonly DateInformationFromStrings EnglishDate2 = new(key => English(key), true);

	private readonly string[] _monthNames = new string[12];
	private readonly string[] _monthAbbreviations = new string[12];
	private readonly Dictionary<GenDateRangeType, string> _modifiers = new();

	/// <param name="secondDate">true for the words of a range's second date.</param>
	public DateInformationFromStrings(PropertiesContext propertiesContext, bool secondDate)
		: this(propertiesContext.GetStringsValue, secondDate)
	{
	}

	private DateInformationFromStrings(Func<string, string> getStringsValue, bool secondDate)
	{
		for (var i = 0; i < 12; i++)
		{
			string[] month = Split(getStringsValue($"strings-dates-months.m{i + 1:00}"));
			_monthNames[i] = month[0];
			_monthAbbreviations[i] = month.Length > 1 && month[1].Length > 0 ? month[1] : month[0];
		}
		foreach (KeyValuePair<GenDateRangeType, string> pair in kModifierKeys)
		{
			string[] words = Split(getStringsValue("strings-dates-modifiers." + pair.Value));
			int part = secondDate ? 1 : 0;
			_modifiers[pair.Key] = part < words.Length ? words[part] : string.Empty;
		}
		BeforeCommonEra = getStringsValue("strings-dates-era.before-common-era") ?? string.Empty;
		if (BeforeCommonEra.Length == 0)
		{
			BeforeCommonEra = "BC";
		}
	}

	public string BeforeCommonEra { get; }

	public string GetMonthName(int month) => _monthNames[month - 1];

	public string GetMonthAbbreviation(int month) => _monthAbbreviations[month - 1];

	public string GetModifier(GenDateRangeType rangeType) =>
		_modifiers.TryGetValue(rangeType, out string? word) ? word : string.Empty;

	private static string[] Split(string? value) => (value ?? string.Empty).Split(new[] { "||" }, StringSplitOptions.None);

	private static string English(string key)
	{
		string subkey = key.Substring(key.LastIndexOf('.') + 1);
		if (key.StartsWith("strings-dates-months.", StringComparison.Ordinal))
		{
			return kEnglishMonths[int.Parse(subkey.Substring(1)) - 1];
		}
		return kEnglishModifiers.TryGetValue(subkey, out string? value) ? value : string.Empty;
	}
}
