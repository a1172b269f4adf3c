/*
 * Wraps one string, unchanged, as a record of type Text.
 */
namespace GedSite;
public sealed class FormatDataText : IFormatData
{
	public FormatDataRecordType RecordType { get; private set; }

	public string Text { get; private set; }

	public FormatDataText(string text)
	{
		RecordType = FormatDataRecordType.Text;
		Text = text;
	}
}
