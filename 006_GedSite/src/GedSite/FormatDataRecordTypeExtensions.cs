/*
 * Maps each FormatDataRecordType value to a fixed string, either spelled as the member is declared
 * or folded to lower case. Any value without an arm, such as an integer cast to the enum, throws
 * InvalidEnumArgumentException. Both switches list the same members in the same order, so a new
 * enum member needs an arm in each, or it throws at run time.
 */
using System.ComponentModel;

namespace GedSite;

public static class FormatDataRecordTypeExtensions
{
	/// <summary>
	/// The name is produced by the switch, not by Enum.ToString, so PersonChild gives "PersonChild"
	/// only because that arm spells it that way.
	/// </summary>
	public static string GetName(this FormatDataRecordType value)
	{
		return value switch
		{
			FormatDataRecordType.None => "None",
			FormatDataRecordType.Citation => "Citation",
			FormatDataRecordType.CitationList => "CitationList",
			FormatDataRecordType.CitationReference => "CitationReference",
			FormatDataRecordType.Exhibits => "Exhibits",
			FormatDataRecordType.Family => "Family",
			FormatDataRecordType.FamilyExplorer => "FamilyExplorer",
			FormatDataRecordType.Field => "Field",
			FormatDataRecordType.Heading => "Heading",
			FormatDataRecordType.List => "List",
			FormatDataRecordType.ParentSection => "ParentSection",
			FormatDataRecordType.Participant => "Participant",
			FormatDataRecordType.Person => "Person",
			FormatDataRecordType.PersonChild => "PersonChild",
			FormatDataRecordType.PersonParent => "PersonParent",
			FormatDataRecordType.PersonPartner => "PersonPartner",
			FormatDataRecordType.PersonSubject => "PersonSubject",
			FormatDataRecordType.SubjectName => "SubjectName",
			FormatDataRecordType.Summary => "Summary",
			FormatDataRecordType.Tag => "Tag",
			FormatDataRecordType.TagSet => "TagSet",
			FormatDataRecordType.Text => "Text",
			FormatDataRecordType.Witness => "Witness",
			_ => throw new InvalidEnumArgumentException($"Invalid {nameof(FormatDataRecordType)}: {value}"),
		};
	}

	/// <summary>
	/// Names are folded to lower case with no separator added between words, so PersonChild gives
	/// "personchild" and TagSet gives "tagset".
	/// </summary>
	public static string GetNameLower(this FormatDataRecordType value)
	{
		return value switch
		{
			FormatDataRecordType.None => "none",
			FormatDataRecordType.Citation => "citation",
			FormatDataRecordType.CitationList => "citationlist",
			FormatDataRecordType.CitationReference => "citationreference",
			FormatDataRecordType.Exhibits => "exhibits",
			FormatDataRecordType.Family => "family",
			FormatDataRecordType.FamilyExplorer => "familyexplorer",
			FormatDataRecordType.Field => "field",
			FormatDataRecordType.Heading => "heading",
			FormatDataRecordType.List => "list",
			FormatDataRecordType.ParentSection => "parentsection",
			FormatDataRecordType.Participant => "participant",
			FormatDataRecordType.Person => "person",
			FormatDataRecordType.PersonChild => "personchild",
			FormatDataRecordType.PersonParent => "personparent",
			FormatDataRecordType.PersonPartner => "personpartner",
			FormatDataRecordType.PersonSubject => "personsubject",
			FormatDataRecordType.SubjectName => "subjectname",
			FormatDataRecordType.Summary => "summary",
			FormatDataRecordType.Tag => "tag",
			FormatDataRecordType.TagSet => "tagset",
			FormatDataRecordType.Text => "text",
			FormatDataRecordType.Witness => "witness",
			_ => throw new InvalidEnumArgumentException($"Invalid {nameof(FormatDataRecordType)}: {value}"),
		};
	}
}
