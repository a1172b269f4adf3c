namespace CalnoVia.Genealogy;

/// <summary>
/// The kind of page that refers to a person (flags, so that a person entry can ask for several):
/// a chart, a page with a link, or a list (a list of people).
/// </summary>
[Flags]
public enum PersonReferenceSourceType
{
	None = 0,
	Chart = 0x1,
	Link = 0x2,
	List = 0x4,
	LoP = List,
	UnknownPage = Link,
}
