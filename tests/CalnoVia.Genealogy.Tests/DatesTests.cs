/*
 * Tests GEDCOM date parsing, ordering, formatting, age differences and lifespan formats. Parse
 * runs text through the shared parser into a fresh range, and Write parses and then formats it
 * with a picture and the two English word sets. Date1 and Date2 print as yyyy-mm-dd, with 00 for
 * any missing part.
 */
using System;
using System.Linq;
using Xunit;

namespace CalnoVia.Genealogy.Tests;

public class DatesTests
{
	private static readonly GenDateFormat Dmy = new GenDateFormat("d mmm yyyy");

	private static GenDateRange Parse(string value) => GenDate.genDateParser.Parse(new GenDateRange(), value);

	private static string Write(string value, string picture = "d mmm yyyy") =>
		Parse(value).Format(new GenDateFormat(picture), DateInformationFromStrings.EnglishDate1, DateInformationFromStrings.EnglishDate2);

	/// <summary>
	/// Each row gives the text, the range type and both dates. Missing parts are zero, "TO 1810"
	/// leaves Date1 empty, a calendar escape and a lowercase month are accepted, and the ISO form
	/// parses as an exact date.
	/// </summary>
	[Theory]
	[InlineData("12 JAN 1900", GenDateRangeType.Exact, "1900-01-12", "0000-00-00")]
	[InlineData("@#DGREGORIAN@ jan 1900", GenDateRangeType.Exact, "1900-01-00", "0000-00-00")]
	[InlineData("ABT 1850", GenDateRangeType.About, "1850-00-00", "0000-00-00")]
	[InlineData("EST 1850", GenDateRangeType.Estimated, "1850-00-00", "0000-00-00")]
	[InlineData("CAL 1850", GenDateRangeType.Calculated, "1850-00-00", "0000-00-00")]
	[InlineData("BEF 1900", GenDateRangeType.Before, "1900-00-00", "0000-00-00")]
	[InlineData("AFT 1800", GenDateRangeType.After, "1800-00-00", "0000-00-00")]
	[InlineData("BET 1800 AND MAR 1810", GenDateRangeType.Between, "1800-00-00", "1810-03-00")]
	[InlineData("FROM 1800 TO 1810", GenDateRangeType.FromTo, "1800-00-00", "1810-00-00")]
	[InlineData("TO 1810", GenDateRangeType.FromTo, "0000-00-00", "1810-00-00")]
	[InlineData("1800 OR 1801", GenDateRangeType.Or, "1800-00-00", "1801-00-00")]
	[InlineData("INT 1850 (about the war)", GenDateRangeType.Interpreted, "1850-00-00", "0000-00-00")]
	[InlineData("1900-01-12", GenDateRangeType.Exact, "1900-01-12", "0000-00-00")]
	public void ParsesGedcomDates(string value, GenDateRangeType type, string date1, string date2)
	{
		GenDateRange date = Parse(value);
		Assert.Equal(type, date.RangeType);
		Assert.Equal(date1, date.Date1.ToString());
		Assert.Equal(date2, date.Date2.ToString());
		Assert.True(date.IsRegular);
	}

	[Fact]
	public void ParsesDualYearsEraTextAndEmpty()
	{
		// "1700/01" is a dual year whose new-style year is 1701, and "B.C." makes the year
		// negative, -44.
		GenDateRange dual = Parse("11 FEB 1700/01");
		Assert.True(dual.Date1.IsDualYear);
		Assert.Equal(1701, dual.Date1.NewStyleYear);
		Assert.Equal(-44, Parse("15 MAR 44 B.C.").Year);

		GenDateRange phrase = Parse("(in the spring)");
		Assert.Equal(GenDateRangeType.Text, phrase.RangeType);
		Assert.Equal("in the spring", phrase.Text);
		Assert.False(phrase.IsRegular);
		// An impossible day 32 and a BET without AND both fall back to Text rather than throwing;
		// empty input gives an empty range of unknown depth.
		Assert.Equal(GenDateRangeType.Text, Parse("32 JAN 1900").RangeType);
		Assert.Equal(GenDateRangeType.Text, Parse("BET 1800").RangeType);
		Assert.True(Parse("").IsEmpty);
		Assert.Equal(DateDepth.Unknown, Parse("").Depth);
	}

	[Fact]
	public void SortsByFirstDateThenQualifier()
	{
		// The unknown phrase sorts first, and Dec 1700 comes before Feb 1700/01, which falls in
		// new-style 1701. Within 1900 the order is before, plain, after, then the month form and
		// then the day form.
		string[] sorted = new[] { "AFT 1900", "1900", "2 JAN 1900", "BEF 1900", "(unknown)", "DEC 1700", "FEB 1700/01", "JAN 1900" }
			.Select(Parse).OrderBy(d => d).Select(d => d.Format()).ToArray();
		Assert.Equal(new[] { "unknown", "Dec 1700", "Feb 1700/01", "before 1900", "1900", "after 1900", "Jan 1900", "2 Jan 1900" }, sorted);
		Assert.True(Parse("1850") < Parse("1851"));
		Assert.True(Parse("1850") > GenDate.genDefaultDate);
	}

	/// <summary>
	/// Parts the date lacks drop out of the picture together with their separators, so JAN 1900
	/// with "mmmm d, yyyy" gives "January 1900". Quoted text is copied literally, and "yyyy" pads a
	/// BC year to four digits.
	/// </summary>
	[Theory]
	[InlineData("12 JAN 1900", "d mmm yyyy", "12 Jan 1900")]
	[InlineData("JAN 1900", "mmmm d, yyyy", "January 1900")]
	[InlineData("1900", "mmmm d, yyyy", "1900")]
	[InlineData("JAN 1900", "yyyy-mm-dd", "1900-01")]
	[InlineData("5 JAN 1900", "'the' d 'of' mmmm, y", "the 5 of January, 1900")]
	[InlineData("ABT 1850", "d mmm yyyy", "about 1850")]
	[InlineData("BET 1800 AND 3 MAR 1810", "d mmm yyyy", "between 1800 and 3 Mar 1810")]
	[InlineData("FROM 1800", "d mmm yyyy", "from 1800")]
	[InlineData("TO 1810", "d mmm yyyy", "to 1810")]
	[InlineData("1800 OR 1801", "d mmm yyyy", "1800 or 1801")]
	[InlineData("11 FEB 1700/01", "d mmm yyyy", "11 Feb 1700/01")]
	[InlineData("44 BC", "yyyy", "0044 BC")]
	[InlineData("(in the spring)", "d mmm yyyy", "in the spring")]
	public void FormatsWithPictureAndWords(string value, string picture, string expected)
	{
		Assert.Equal(expected, Write(value, picture));
	}

	[Fact]
	public void YearFormsAndYearOnlyFormats()
	{
		GenDateFormat format = new GenDateFormat("mmmm d, yyyy");
		Assert.False(format.IsYearMonthOnly);
		Assert.True(new GenDateFormat("mmm yyyy").IsYearMonthOnly);
		Assert.True(format.ToYearOnly().IsYearOnly);
		// FormatYear keeps the qualifier but drops the day and month, FormatYearOnly drops the
		// qualifier too, and a between range gives only its first year.
		Assert.Equal("about 1850", Parse("ABT 3 MAR 1850").FormatYear(format, DateInformationFromStrings.EnglishDate1));
		Assert.Equal("1850", Parse("ABT 3 MAR 1850").FormatYearOnly(DateInformationFromStrings.EnglishDate1));
		Assert.Equal("1800", Parse("BET 1800 AND 1810").FormatYear(format, DateInformationFromStrings.EnglishDate1));
		// A DateTime at month depth is formatted without its day, so the 4 is dropped.
		Assert.Equal("Mar 1850", new GenDateRange(new DateTimeDepth(new DateTime(1850, 3, 4), DateDepth.Month)).Format());
	}

	[Fact]
	public void BadFormatsThrow()
	{
		// A picture without a year and an unclosed quote both throw, as do a lifespan with an
		// unknown placeholder and one with an unclosed bracket.
		Assert.Throws<GenFormatException>(() => new GenDateFormat("d mmm"));
		Assert.Throws<GenFormatException>(() => new GenDateFormat("d 'of mmm yyyy"));
		Assert.Throws<GenFormatException>(() => new GenLifespanFormat(Dmy, DateInformationFromStrings.EnglishDate1, DateInformationFromStrings.EnglishDate2, "{x}"));
		Assert.Throws<GenFormatException>(() => new GenLifespanFormat(Dmy, DateInformationFromStrings.EnglishDate1, DateInformationFromStrings.EnglishDate2, "[b. {b}"));
	}

	/// <summary>
	/// Ages count whole years: 3 Mar 1850 to 2 Mar 1900 is 49 and to 3 Mar 1900 is 50, both exact.
	/// A year-only or ABT start still gives 50, but not exact, and an end before the start or an
	/// unknown start is not computable and gives 0.
	/// </summary>
	[Theory]
	[InlineData("3 MAR 1850", "2 MAR 1900", true, 49, true)]
	[InlineData("3 MAR 1850", "3 MAR 1900", true, 50, true)]
	[InlineData("1850", "MAR 1900", true, 50, false)]
	[InlineData("ABT 3 MAR 1850", "3 MAR 1900", true, 50, false)]
	[InlineData("1900", "1850", false, 0, false)]
	[InlineData("(unknown)", "1900", false, 0, false)]
	public void ComputesYearsSince(string start, string end, bool computable, int years, bool exact)
	{
		GenDateRange.YearsDifference age = Parse(end).YearsSince(Parse(start));
		Assert.Equal(computable, age.IsComputable);
		Assert.Equal(years, age.Years);
		Assert.Equal(exact, age.IsExact);
	}

	/// <summary>
	/// A bracketed part is left out when its placeholder is empty, so a birth with no death gives
	/// "b. 3 Mar 1850" and both empty give "". An empty picture falls back to a parenthesised form,
	/// "(–1900)" for a death alone.
	/// </summary>
	[Theory]
	[InlineData("({by}\u2013{dy})", "ABT 1850", "1900", "(about 1850\u20131900)")]
	[InlineData("[b. {b}][, d. {d}]", "3 MAR 1850", "", "b. 3 Mar 1850")]
	[InlineData("[b. {b}][, d. {d}]", "", "", "")]
	[InlineData("", "", "1900", "(\u20131900)")]
	public void FormatsLifespans(string picture, string birth, string death, string expected)
	{
		var lifespan = new GenLifespanFormat(Dmy, DateInformationFromStrings.EnglishDate1, DateInformationFromStrings.EnglishDate2, picture);
		Assert.Equal(expected, lifespan.Format(Parse(birth), Parse(death)));
	}
}
