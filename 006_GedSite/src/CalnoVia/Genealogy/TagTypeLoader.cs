using System.IO;
using System.Xml;
using CalnoVia.Properties;
using CalnoVia.Utility;

namespace CalnoVia.Genealogy;

/// <summary>
/// Applies the tag-types files (label, roles and their sentences) to the loaded tag types, hands
/// them to the properties (the list the tag type options choose from) and marks the parsed role
/// sentences as stale when the sentences change.
/// </summary>
public static class TagTypeLoader
{
	/// <summary>The key of the data list of tag types.</summary>
	public const string TagTypesGroupKey = "tag-types";

	private static GenTagTypes? _typesOfData;
	private static readonly Dictionary<GenTagType, (string Label, Role[] Roles)> _asLoaded = new Dictionary<GenTagType, (string, Role[])>();

	/// <summary>Goes up by one each time the role sentences must be parsed again.</summary>
	public static int SentenceCompilationVersion { get; private set; }

	/// <summary>
	/// Applies the tag-types files to <see cref="Database.TagTypes"/> and puts them in the data list, ordered by label.
	/// </summary>
	public static void LoadTagTypeProperties(PropertiesContext propertiesContext)
	{
		ApplyTagTypeFiles(propertiesContext);
		var items = Database.TagTypes.GetTagTypeList()
			.OrderBy(t => t.Label, StringComparer.CurrentCultureIgnoreCase)
			.Select(t => (IPropertySourceListItem)new PropertySourceListItem(t.Key, t.Label))
			.ToList();
		propertiesContext.AddDataList(TagTypesGroupKey, items);
		ResetTagTypeSentenceCompilation();
	}

	public static void ResetTagTypeSentenceCompilation() => SentenceCompilationVersion++;

	/// <summary>
	/// Starts from the tag types as the data brought them, then applies the site language's
	/// tag-types files: the program's, the global one, then the local one beside the data file.
	/// A role whose sentence the data brought (a TMG project's) stays while database.use-global-sentence is on.
	/// </summary>
	private static void ApplyTagTypeFiles(PropertiesContext pc)
	{
		if (!ReferenceEquals(_typesOfData, Database.TagTypes))
		{
			_typesOfData = Database.TagTypes;
			_asLoaded.Clear();
			foreach (GenTagType tagType in Database.TagTypes.GetTagTypeList())
			{
				_asLoaded[tagType] = (tagType.Label, tagType.Roles.Values.ToArray());
			}
		}
		foreach (var loaded in _asLoaded)
		{
			loaded.Key.Label = loaded.Value.Label;
			loaded.Key.Roles.Clear();
			foreach (Role role in loaded.Value.Roles)
			{
				loaded.Key.AddRole(role);
			}
		}

		string database = pc.File.GetValueString("database.database");
		var preparer = new TagFilePreparer(pc, pc.File.GetValueString("language.site-language"),
			Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Languages"),
			string.IsNullOrEmpty(database) ? null : Path.GetDirectoryName(database));
		bool keepOwnSentences = pc.File.GetValueBoolean("database.use-global-sentence");
		foreach (string path in preparer.GetPropertyFiles())
		{
			var document = new XmlDocument();
			document.Load(path);
			foreach (XmlElement element in document.SelectNodes("//p[@k='tag-type']")!)
			{
				if (Database.TagTypes.TryGetTagTypeByKey(Value(element, "tag-type.name"), out GenTagType tagType))
				{
					if (Value(element, "tag-type.label") is string label && label.Length > 0)
					{
						tagType.Label = label;
					}
					foreach (XmlElement roleElement in element.SelectNodes("p[@k='tag-type.roles']/p[@k='role']")!)
					{
						ApplyRole(tagType, roleElement, keepOwnSentences);
					}
				}
			}
		}
	}

	/// <summary>Gives the role the values that the element holds, keeping the others.</summary>
	private static void ApplyRole(GenTagType tagType, XmlElement element, bool keepOwnSentences)
	{
		string name = Value(element, "role.name") ?? string.Empty;
		tagType.Roles.TryGetValue(name, out Role? old);
		if (keepOwnSentences && old?.IsFromGedcom == true)
		{
			return;
		}
		string? mode = Value(element, "role.mode");
		bool perGender = mode == "per-gender" || (mode == null && (old?.MaleTemplate != null || old?.FemaleTemplate != null));
		tagType.AddRole(new Role(name, Value(element, "role.label") ?? old?.Label ?? name)
		{
			AllTemplate = Template(element, "role.a") ?? old?.AllTemplate,
			MaleTemplate = perGender ? Template(element, "role.m") ?? old?.MaleTemplate : null,
			FemaleTemplate = perGender ? Template(element, "role.f") ?? old?.FemaleTemplate : null,
		});
	}

	private static RoleTemplate? Template(XmlElement element, string key) => Value(element, key) is string value ? new RoleTemplate(value) : null;

	/// <summary>The element's own value of the key; null when it lacks the key.</summary>
	private static string? Value(XmlElement element, string key) =>
		(element.SelectSingleNode("p[@k='" + key + "']") as XmlElement)?.GetAttribute("v");
}
