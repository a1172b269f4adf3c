/*
 * Turns criteria items, read from the properties XML, into CriteriaTerm conditions on a person, or
 * on a person and a tag. Create switches on the item's k attribute and reads each setting through
 * a local Value helper. It builds TermAndOr groups for and/or and not items, and TermPredicate
 * closures for everything else. The helpers parse settings, dates and numbers once, when the term
 * is built, so the returned closures only compare. Unknown kinds give null and are warned about
 * once per kind, through a set shared by all calls.
 */
using System.Reflection;
using System.Xml;
using CalnoVia.Properties;
using CalnoVia.Utility;

namespace CalnoVia.Genealogy.Criteria;

/// <summary>Makes the condition of a criteria item, an element &lt;p k="criteria-…"&gt; holding its settings.</summary>
/// <remarks>Reads and/or and not groups; a person's gender, living, dead, included, attribute, age, last edit and
/// number of events or names; a tag's event group, primary and principal status, tag type, date, kind of date and
/// the age at it. Other items are left out of their group
/// (logged once).</remarks>
public static class CriteriaFactory
{
	private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	/// <summary>
	/// Holds the kinds already warned about; it is shared across calls and threads, which is why
	/// the default case locks it.
	/// </summary>
	private static readonly HashSet<string> _unknownLogged = new HashSet<string>();

	public static CriteriaTerm? Create(PropertiesContext pc, XmlElement item)
	{
		string kind = item.GetAttribute("k");
		// Missing settings become empty strings, so none of the comparisons below see null.
		string Value(string key) => pc.File.GetValueString(item, key) ?? string.Empty;
		switch (kind)
		{
			case "criteria-and-or":
				// Any operator other than "or", including an empty one, makes an AND group.
				return new TermAndOr(pc, item, true) { IsAnd = Value("criteria.operator-boolean") != "or" };
			case "criteria-not":
				return new TermAndOr(pc, item, true) { IsNot = true, IsAnd = Value("criteria.operator-not") == "all" };
			case "criteria-person-gender":
				string genders = GenderLetters(Value("criteria.gender"));
				// A person whose gender is neither M nor F is looked up as '?'. For example,
				// "male-or-unknown" gives "M?", so a person with 'U' matches.
				return new TermPredicate(p => genders.IndexOf(p.Gender is 'M' or 'F' ? p.Gender : '?') >= 0);
			case "criteria-person-living":
				return new TermPredicate(p => p.Living);
			case "criteria-person-dead":
				return new TermPredicate(p => !p.Living);
			case "criteria-person-included":
				bool included = Value("criteria.included") != "excluded";
				// Included means Included is Default; "excluded" inverts the test, so then every
				// non-Default value matches.
				return new TermPredicate(p => (p.Included == PersonIncluded.Default) == included);
			case "criteria-person-attribute":
				string attribute = Value("criteria.attribute-name");
				string attributeOperator = Value("criteria-person-attribute.operator");
				string attributeComparand = Value("criteria-person-attribute.comparand");
				return new TermPredicate(p => CompareText(attributeOperator, p.Attributes[attribute], attributeComparand));
			case "criteria-event-group":
				string group = Value("criteria-event-group.group");
				bool equals = Value("criteria-event-group.operator") != "not-equal";
				// Name tags never match, with either operator. A tag without a type counts as
				// group None, which GroupName maps to "Other".
				return new TermPredicate((p, t) => !(t is TagName) && GroupName(t.TagType?.Group ?? TagGroup.None).Equals(group, StringComparison.OrdinalIgnoreCase) == equals);
			case "criteria-tag-primary":
				string primary = Value("item.tag-filter-primary");
				return new TermPredicate((p, t) => ParticipantIs(primary, "primary", t.Participants.Get(p)?.IsPrimary));
			case "criteria-event-principal":
				string witnessed = Value("item.tag-filter-witnessed");
				return new TermPredicate((p, t) => ParticipantIs(witnessed, "principal", t.Participants.Get(p)?.IsPrincipal));
			case "criteria-event-tag-type":
			case "criteria-name-tag-type":
				bool names = kind == "criteria-name-tag-type";
				// Collects every v attribute under nested p elements and drops "selected". A tag
				// matches on its type's name or key, with case ignored.
				var types = new HashSet<string>(item.SelectNodes(".//p/@v")!.Cast<XmlNode>().Select(a => a.Value), StringComparer.OrdinalIgnoreCase);
				types.Remove("selected");
				return new TermPredicate((p, t) => (t is TagName) == names && t.TagType != null
					&& (types.Contains(t.TagType.Name) || types.Contains(t.TagType.Key)));
			case "criteria-tag-date":
				Func<GenDateRange?, bool> tagDate = DateCondition(Value);
				return new TermPredicate((p, t) => tagDate(t.Date));
			case "criteria-person-last-edited":
				Func<GenDateRange?, bool> edited = DateCondition(Value);
				// A change date of Unknown depth is passed as no date.
				return new TermPredicate(p => edited(p.ChangeDate.Depth == DateDepth.Unknown ? null : new GenDateRange(p.ChangeDate)));
			case "criteria-tag-date-restriction":
				// Only "0" or "false" turns a restriction off, so a missing setting allows that
				// kind of date.
				Func<string, bool> on = key => !IsOff(Value("criteria-tag-date-restriction." + key));
				return new TermPredicate((p, t) => DateIsAllowed(t.Date, on));
			case "criteria-event-count":
			case "criteria-name-count":
				bool countNames = kind == "criteria-name-count";
				Func<int, bool> count = NumberCondition(Value("criteria.operator-numeric"), Value("criteria.count-numeric"));
				// Counts the person's name tags, or else every tag that is not a name.
				return new TermPredicate(p => count(p.Tags.Count(t => (t is TagName) == countNames)));
			case "criteria-person-age":
				bool atDeath = Value("criteria-person-age.age-type") == "at-death";
				Func<int, bool> age = NumberCondition(Value("criteria.operator-numeric"), Value("criteria.count-years"));
				return new TermPredicate(p =>
				{
					// At death, the death date of a person who is not living; otherwise today, for
					// living people only. Any other person gets null, which IsAge turns into
					// false.
					GenDateRange? end = atDeath ? (p.Living ? null : p.Death?.Date) : (p.Living ? new GenDateRange(DateTime.Today) : null);
					return IsAge(end, p.Birth?.Date, age);
				});
			case "criteria-tag-age":
				Func<int, bool> tagAge = NumberCondition(Value("criteria.operator-numeric"), Value("criteria.count-years"));
				return new TermPredicate((p, t) => IsAge(t.Date, p.Birth?.Date, tagAge));
			default:
				lock (_unknownLogged)
				{
					if (_unknownLogged.Add(kind))
					{
						log.Warn("Criteria item {0} is not supported; it is left out of its group", kind);
					}
				}
				// Null means this item gives no condition.
				return null;
		}
	}

	/// <summary>The criteria.date-operator condition on a date, with criteria.date-value1/2 (GEDCOM dates) and,
	/// for "recent", criteria.date-count criteria.date-unit before today.</summary>
	private static Func<GenDateRange?, bool> DateCondition(Func<string, string> value)
	{
		string op = value("criteria.date-operator");
		// Both dates are parsed now; date2 is read only by "between".
		GenDateRange date1 = GenDate.genDateParser.Parse(new GenDateRange(), value("criteria.date-value1"));
		GenDateRange date2 = GenDate.genDateParser.Parse(new GenDateRange(), value("criteria.date-value2"));
		// A count that fails to parse stays 0, which makes the "recent" cut-off today.
		int.TryParse(value("criteria.date-count"), out int count);
		DateTime today = DateTime.Today;
		// A unit other than days, weeks or months, including an empty one, counts years. For
		// example, 2 weeks gives today minus 14 days.
		GenDateRange recent = new GenDateRange(value("criteria.date-unit") switch
		{
			"days" => today.AddDays(-count),
			"weeks" => today.AddDays(-7 * count),
			"months" => today.AddMonths(-count),
			_ => today.AddYears(-count),
		});
		return date =>
		{
			// Empty and text dates are not regular. For them every comparison is false except
			// is-empty and not-equal, and, for text dates, is-not-empty.
			bool regular = date != null && date.IsRegular;
			return op switch
			{
				"is-empty" => date == null || date.IsEmpty,
				"is-not-empty" => date != null && !date.IsEmpty,
				"before" => regular && date! < date1,
				"after" => regular && date! > date1,
				"equals" => regular && date!.CompareTo(date1) == 0,
				"not-equal" => !regular || date!.CompareTo(date1) != 0,
				"same-year" => regular && date!.Year == date1.Year,
				"same-month" => regular && date!.Year == date1.Year && date.Date1.Month == date1.Date1.Month,
				"between" => regular && !(date! < date1) && !(date! > date2),
				"recent" => regular && !(date! < recent),
				_ => false,
			};
		};
	}

	/// <summary>Whether the date's presence (empty, regular, text), kind (unmodified, about, …, to) and depth
	/// (year, year-month, year-month-day) are all switched on.</summary>
	private static bool DateIsAllowed(GenDateRange? date, Func<string, bool> on)
	{
		// An empty date checks only "empty", and a text date only "text". A regular date needs
		// "regular", its kind and its depth all on.
		if (date == null || date.IsEmpty)
		{
			return on("empty");
		}
		if (!date.IsRegular)
		{
			return on("text");
		}
		// A FromTo range with no first date is a plain "to", for example "TO 1900". Other range
		// types use their lower-case enum name.
		string kind = date.RangeType switch
		{
			GenDateRangeType.Exact => "unmodified",
			GenDateRangeType.Between => "between-and",
			GenDateRangeType.Or => "either-or",
			GenDateRangeType.FromTo => date.Date1.IsEmpty ? "to" : "from-to",
			_ => date.RangeType.ToString().ToLowerInvariant(),
		};
		// Any depth other than Year or Month counts as a full year-month-day date.
		string depth = date.Depth switch
		{
			DateDepth.Year => "year",
			DateDepth.Month => "year-month",
			_ => "year-month-day",
		};
		return on("regular") && on(kind) && on(depth);
	}

	private static bool IsAge(GenDateRange? end, GenDateRange? birth, Func<int, bool> condition)
	{
		// Without an end or a birth date there is no age, so the condition fails.
		if (end == null || birth == null)
		{
			return false;
		}
		GenDateRange.YearsDifference age = end.YearsSince(birth);
		// An age that cannot be computed fails, whatever the condition.
		return age.IsComputable && condition(age.Years);
	}

	/// <summary>The criteria.operator-numeric comparison with the number.</summary>
	private static Func<int, bool> NumberCondition(string op, string number)
	{
		// A number that fails to parse is 0. An unknown or empty operator means equality. For
		// example, "greater-than" with "3" gives x > 3.
		int.TryParse(number, out int n);
		return op switch
		{
			"less-than" => x => x < n,
			"less-than-or-equal-to" => x => x <= n,
			"not-equal-to" => x => x != n,
			"greater-than-or-equal-to" => x => x >= n,
			"greater-than" => x => x > n,
			_ => x => x == n,
		};
	}

	private static bool IsOff(string value) => value is "0" or "false";

	/// <summary>
	/// Any other setting, including an empty one, accepts all three gender letters.
	/// </summary>
	private static string GenderLetters(string gender) => gender switch
	{
		"female" => "F",
		"male" => "M",
		"unknown" => "?",
		"female-or-male" or "male-or-female" => "FM",
		"female-or-unknown" => "F?",
		"male-or-unknown" => "M?",
		_ => "FM?",
	};

	/// <summary>
	/// Maps groups onto the names the settings compare against. Every group not listed becomes
	/// "Other".
	/// </summary>
	private static string GroupName(TagGroup group) => group switch
	{
		TagGroup.MarriageEvent => "Marriage",
		TagGroup.Birth or TagGroup.Death or TagGroup.Burial or TagGroup.Divorce => group.ToString(),
		_ => "Other",
	};

	/// <summary>"both" (or empty) keeps all; a value naming the status ("primary-only") keeps those with it,
	/// another value ("non-primary-only", "witness-only") those without.</summary>
	private static bool ParticipantIs(string setting, string status, bool? participantHasStatus)
	{
		// Empty or "both" keeps everyone. When the tag has no participant entry for the person,
		// only those two settings match.
		if (setting.Length == 0 || setting == "both" || participantHasStatus == null)
		{
			return setting.Length == 0 || setting == "both";
		}
		// For example, "witness-only" with status "principal" does not start with the status, so
		// it keeps participants who are not principals.
		bool wanted = setting.StartsWith(status, StringComparison.Ordinal);
		return participantHasStatus.Value == wanted;
	}

	/// <summary>Compares text without regard to case: equals, not-equal, contains, not-contains, starts-with,
	/// ends-with, is-empty, is-not-empty.</summary>
	internal static bool CompareText(string op, string? text, string comparand)
	{
		// Null text is compared as empty. An unknown or empty operator falls back to
		// case-insensitive equality.
		text ??= string.Empty;
		return op switch
		{
			"not-equal" => !text.Equals(comparand, StringComparison.OrdinalIgnoreCase),
			"contains" => text.IndexOf(comparand, StringComparison.OrdinalIgnoreCase) >= 0,
			"not-contains" => text.IndexOf(comparand, StringComparison.OrdinalIgnoreCase) < 0,
			"starts-with" => text.StartsWith(comparand, StringComparison.OrdinalIgnoreCase),
			"ends-with" => text.EndsWith(comparand, StringComparison.OrdinalIgnoreCase),
			"is-empty" => text.Length == 0,
			"is-not-empty" => text.Length > 0,
			_ => text.Equals(comparand, StringComparison.OrdinalIgnoreCase),
		};
	}
}
