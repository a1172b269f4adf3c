/*
 * Groups tag records under one heading and marks the group as Body or Panel. It keeps the caller's
 * list, not a copy.
 */
namespace GedSite;

public sealed class FormatDataTagSet : IFormatData
{
	public FormatDataRecordType RecordType { get; private set; }

	public TagSetType SetType { get; private set; }

	public string Heading { get; private set; }

	public IReadOnlyList<FormatDataTag> Tags { get; private set; }

	public FormatDataTagSet(TagSetType setType, string heading, List<FormatDataTag> tags)
	{
		RecordType = FormatDataRecordType.TagSet;
		SetType = setType;
		Heading = heading;
		Tags = tags;
	}

	public enum TagSetType
	{
		Body,
		Panel,
	}
}
