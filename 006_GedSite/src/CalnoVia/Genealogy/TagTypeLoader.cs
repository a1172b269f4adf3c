using CalnoVia.Properties;

namespace CalnoVia.Genealogy;

/// <summary>
/// Hands the loaded tag types to the properties (the list the tag type options choose from) and
/// marks the parsed role sentences as stale when the sentences change.
/// </summary>
public static class TagTypeLoader
{
	/// <summary>The key of the data list of tag types.</summary>
	public const string TagTypesGroupKey = "tag-types";

	/// <summary>Goes up by one each time the role sentences must be parsed again.</summary>
	public static int SentenceCompilationVersion { get; private set; }

	/// <summary>Puts the tag types of <see cref="Database.TagTypes"/> in the data list, ordered by label.</summary>
	public static void LoadTagTypeProperties(PropertiesContext propertiesContext)
	{
		var items = Database.TagTypes.GetTagTypeList()
			.OrderBy(t => t.Label, StringComparer.CurrentCultureIgnoreCase)
			.Select(t => (IPropertySourceListItem)new PropertySourceListItem(t.Key, t.Label))
			.ToList();
		propertiesContext.AddDataList(TagTypesGroupKey, items);
		ResetTagTypeSentenceCompilation();
	}

	public static void ResetTagTypeSentenceCompilation() => SentenceCompilationVersion++;
}
