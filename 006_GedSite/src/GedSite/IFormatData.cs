namespace GedSite;

public interface IFormatData
{
	FormatDataRecordType RecordType { get; }

	// bool OpenNewContainer => false; (a default interface member, which net48 lacks: read at its one call site, Format.RecordTypeForContainer)
}
