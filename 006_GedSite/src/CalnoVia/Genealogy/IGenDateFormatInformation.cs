namespace CalnoVia.Genealogy;

/// <summary>The words a date is written with: month names and the words of its qualifiers.</summary>
/// <remarks>A range is written with two: the first date's words ("between", "from") and the second date's
/// ("and", "to").</remarks>
public interface IGenDateFormatInformation
{
	/// <summary>The month's full name, month 1 to 12.</summary>
	string GetMonthName(int month);

	/// <summary>The month's short name, month 1 to 12.</summary>
	string GetMonthAbbreviation(int month);

	/// <summary>The word written before a date of this kind; empty for none.</summary>
	string GetModifier(GenDateRangeType rangeType);

	/// <summary>The word written after a year before the common era.</summary>
	string BeforeCommonEra { get; }
}
