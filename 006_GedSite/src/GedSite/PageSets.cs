/*
 * Creates one PageSet for each of the six fixed keys in the constructor, all sharing the same
 * output and properties context. The indexer looks a set up by its full key and throws
 * KeyNotFoundException for any other key.
 */
namespace GedSite;

using CalnoVia.Properties;

public sealed class PageSets
{
	public static readonly string kPageSetKeyPrefix = "pageset-";

	public static readonly List<string> PageSetKeys =
	[
		"pageset-content-only",
		"pageset-coverpage",
		"pageset-imagepage",
		"pageset-name-index",
		"pageset-sourcepage",
		"pageset-standard"
	];

	public PageSet this[string key]
	{
		get { return pagesets[key]; }
	}

	private readonly Dictionary<string, PageSet> pagesets = new Dictionary<string, PageSet>(12);

	public PageSets(OutputContext outputContext, PropertiesContext propertiesContext)
	{
		foreach (string key in PageSetKeys)
		{
			pagesets[key] = new PageSet(outputContext, propertiesContext, key);
		}
	}
}
