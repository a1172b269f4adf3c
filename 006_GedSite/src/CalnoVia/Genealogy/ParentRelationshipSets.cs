using CalnoVia.Properties;

namespace CalnoVia.Genealogy;

/// <summary>
/// The words for the kinds of parent relationship, by the relationship's name (ignoring case),
/// read from the strings "strings-parent-relationships.&lt;name&gt;" whose value is
/// "father||mother||parent||son||daughter".
/// </summary>
public class ParentRelationshipSets
{
	/// <summary>The relationship names the strings hold.</summary>
	public static readonly string[] Names = { "adopted", "birth", "candidate", "foster", "godparent", "guardian", "illegitimate", "other", "private", "related", "sealing", "step", "unknown" };

	private readonly Dictionary<string, ParentRelationshipSet> _sets = new Dictionary<string, ParentRelationshipSet>(StringComparer.OrdinalIgnoreCase);

	public ParentRelationshipSets(PropertiesContext propertiesContext)
	{
		foreach (var name in Names)
		{
			string key = "strings-parent-relationships." + name;
			if (string.IsNullOrEmpty(propertiesContext.GetStringsValue(key)))
			{
				continue;
			}
			_sets[name] = new ParentRelationshipSet(
				propertiesContext.GetStringsValue(key, 0),
				propertiesContext.GetStringsValue(key, 1),
				propertiesContext.GetStringsValue(key, 2),
				propertiesContext.GetStringsValue(key, 3),
				propertiesContext.GetStringsValue(key, 4));
		}
	}

	public bool TryGetValue(string name, out ParentRelationshipSet set) => _sets.TryGetValue(name ?? string.Empty, out set);
}
