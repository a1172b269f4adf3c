using CalnoVia.Properties;

namespace CalnoVia.Genealogy;

/// <summary>
/// Keeps the tags whose type is one of the loaded tag types.
/// </summary>
public class TagSetPredicateTagType : ITagSetPredicate
{
	public TagSetPredicateTagType(PropertiesContext propertiesContext)
	{
	}

	public bool Evaluate(Participant participant, TagSetTag tag)
	{
		var tagType = tag?.Tag?.TagType;
		return tagType != null && (Database.TagTypes.Count == 0 || Database.TagTypes.TryGetTagTypeByKey(tagType.Key, out _) || tagType.Group != TagGroup.None);
	}
}
