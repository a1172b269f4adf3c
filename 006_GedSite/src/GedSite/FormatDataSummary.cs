/*
 * Holds four display switches for a summary record, fixed at construction, with Summary as its
 * record type.
 */
namespace GedSite;

public sealed class FormatDataSummary : IFormatData
{
	public FormatDataRecordType RecordType { get; private set; }

	public bool ShowGender { get; private set; }

	public bool ShowID { get; private set; }

	public bool ShowLiving { get; private set; }

	public bool ShowLifespan { get; private set; }

	public FormatDataSummary(bool showGender, bool showID, bool showLiving, bool showLifespan)
	{
		RecordType = FormatDataRecordType.Summary;

		ShowGender = showGender;
		ShowID = showID;
		ShowLiving = showLiving;
		ShowLifespan = showLifespan;
	}
}
