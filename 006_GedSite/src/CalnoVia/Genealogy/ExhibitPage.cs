namespace CalnoVia.Genealogy;

/// <summary>
/// Where and how an exhibit is shown: as a link, embedded, or in the standard gallery, plus the
/// placement of an embedded image. The composite names are the sets that the page parts ask for.
/// </summary>
[Flags]
public enum ExhibitPage
{
	Unknown = 0,
	Link = 0x1,
	Embed = 0x2,
	Standard = 0x4,
	Scale = 0x8,
	Default = Standard,
	IsEmbedded = Embed,

	EmbedLeft = Embed | 0x10,
	EmbedRight = Embed | 0x20,
	EmbedCenter = Embed | 0x40,
	EmbedEnd = Embed | 0x80,
	Detail = Embed | 0x100,
	List = Embed | 0x200,
	CenterList = Embed | 0x400,
	CenterNoList = Embed | 0x800,
	DoubleList = Embed | 0x1000,

	Body = Embed,
	Details = Link,
	Pre = Embed,
	Post = Link,
	CitationFirst = Embed,
	CitationLast = Link,
	OnlyEmbedded = Embed,
	OtherThanEmbedded = Link | Standard,
}
