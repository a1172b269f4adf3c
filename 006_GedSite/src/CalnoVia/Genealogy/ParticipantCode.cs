namespace CalnoVia.Genealogy;

/// <summary>
/// How a participant takes part in a tag or family. Flags: a family child is Child, with Son or
/// Daughter when the sex is known; a family parent is Spouse with Father or Mother.
/// </summary>
[Flags]
public enum ParticipantCode
{
	None = 0,
	Primary = 0x1,
	Subject = 0x2,
	Event = 0x4,
	OtherReference = 0x8,
	InSentence = 0x10,
	Spouse = 0x20,
	Father = 0x40,
	Mother = 0x80,
	Child = 0x100,
	Son = Child | 0x200,
	Daughter = Child | 0x400,
}
