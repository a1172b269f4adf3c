namespace CalnoVia.Genealogy;

/// <summary>
/// A tag in a person's tag set, with the marks the tag set filters put on it.
/// </summary>
public class TagSetTag
{
	public TagSetTag(Tag tag)
	{
		Tag = tag;
	}

	public Tag Tag { get; set; }

	public bool ExcludeFromBodySets { get; set; }

	public bool ExcludeFromPanelSets { get; set; }

	public override string ToString() => Tag?.ToString() ?? string.Empty;
}
