namespace CalnoVia.Genealogy;

/// <summary>
/// A tag of the data: a fact about one or more participants (an event, a name, a note…), with its
/// type, date, memo, citations and exhibits. See <see cref="TagEvent"/> and <see cref="TagName"/>.
/// </summary>
public class Tag : IHasExhibits
{
	public Tag(GenTagType? tagType)
	{
		TagType = tagType!;
	}

	public int ID { get; set; }

	public GenTagType TagType { get; set; }

	/// <summary>The date of the tag (an empty range when none).</summary>
	public GenDateRange Date { get; set; } = new GenDateRange();

	/// <summary>The date the tag sorts by (the date when not set otherwise).</summary>
	public GenDateRange? SortDate
	{
		get => _sortDate ?? Date;
		set => _sortDate = value;
	}
	private GenDateRange? _sortDate;

	public Participants Participants { get; set; } = new Participants();

	/// <summary>The memo (text) of the tag in named parts; "Text" holds a plain memo, "NOTE" a GEDCOM note.</summary>
	public NamedParts Memo { get; set; } = new NamedParts();

	public Citations Citations { get; set; } = new Citations();

	public Exhibits Exhibits { get; set; } = new Exhibits();

	/// <summary>Whether the tag is marked as a heading in a table of tags (its type's group is None and its name says Heading).</summary>
	public bool IsHeadingTag() => TagType != null && TagType.Name.StartsWith("heading", StringComparison.OrdinalIgnoreCase);

	public override string ToString() => TagType?.Label ?? string.Empty;
}
