namespace CalnoVia.Genealogy;

/// <summary>The kind of a genealogy date: a plain date, a date with a qualifier, a range of two dates, or text.</summary>
/// <remarks>The first group takes only <see cref="GenDateRange.Date1"/>; Between, FromTo and Or take both dates
/// (FromTo also one of them alone: "from 1800", "to 1810"); Text is a date that could not be read.</remarks>
public enum GenDateRangeType
{
	Exact,
	About,
	Circa,
	Say,
	Estimated,
	Calculated,
	Interpreted,
	Before,
	After,
	Between,
	FromTo,
	Or,
	Text,
}
