namespace CalnoVia.Genealogy;

/// <summary>What a formatter needs to write dates: the format and the words of the first and second date.</summary>
public interface IDateFormatterContext
{
	GenDateFormat GenDateFormat { get; }

	IGenDateFormatInformation Date1FormatInformation { get; }

	IGenDateFormatInformation Date2FormatInformation { get; }
}
