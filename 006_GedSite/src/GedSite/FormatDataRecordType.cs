namespace GedSite;

/// <summary>
/// The kind of a part of a person's entry format; each kind has its own FormatData class.
/// </summary>
public enum FormatDataRecordType
{
	None,
	Citation,
	CitationList,
	CitationReference,
	Exhibits,
	Family,
	FamilyExplorer,
	Field,
	Heading,
	List,
	ParentSection,
	Participant,
	Person,
	PersonChild,
	PersonParent,
	PersonPartner,
	PersonSubject,
	SubjectName,
	Summary,
	Tag,
	TagSet,
	Text,
	Witness,
}
