namespace CalnoVia.Genealogy;

/// <summary>The date format and date words for formatters that run outside an output context, such as
/// the loaders' source formatters.</summary>
public sealed class DateFormatterContext : IDateFormatterContext
{
	public DateFormatterContext(GenDateFormat genDateFormat, IGenDateFormatInformation date1FormatInformation,
		IGenDateFormatInformation date2FormatInformation)
	{
		GenDateFormat = genDateFormat;
		Date1FormatInformation = date1FormatInformation;
		Date2FormatInformation = date2FormatInformation;
	}

	public GenDateFormat GenDateFormat { get; }

	public IGenDateFormatInformation Date1FormatInformation { get; }

	public IGenDateFormatInformation Date2FormatInformation { get; }
}
