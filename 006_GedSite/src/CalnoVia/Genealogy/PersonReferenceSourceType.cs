namespace CalnoVia.Genealogy;

/// <summary>
/// The kind of page that refers to a person.
/// </summary>
public enum PersonReferenceSourceType
{
	None,
	Chart,
	Link,
	List,
	LoP,
	UnknownPage,
}
