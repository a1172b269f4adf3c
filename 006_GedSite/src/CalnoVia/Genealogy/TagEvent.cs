namespace CalnoVia.Genealogy;

/// <summary>
/// An event tag (birth, marriage, census…), which has a place.
/// </summary>
public class TagEvent : Tag
{
	public TagEvent(GenTagType? tagType)
		: base(tagType)
	{
	}

	public Place? Place { get; set; }
}
