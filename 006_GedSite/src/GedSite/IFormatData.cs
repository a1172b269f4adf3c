namespace GedSite;

public interface IFormatData
{
	FormatDataRecordType RecordType { get; }

	bool OpenNewContainer => false;
}
