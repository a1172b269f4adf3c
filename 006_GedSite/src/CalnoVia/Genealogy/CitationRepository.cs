using System.Xml;
using CalnoVia.Properties;

namespace CalnoVia.Genealogy;

/// <summary>
/// An online repository whose addresses in citation text become links: the web domains it
/// answers to, a pattern finding the record ID, and the link made from the ID.
/// </summary>
public class CitationRepository
{
	public CitationRepository(string domains, string pattern, string href, string idField)
	{
		Domains = (domains ?? string.Empty).Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
		Pattern = pattern ?? string.Empty;
		HRef = href ?? string.Empty;
		IdField = idField ?? string.Empty;
	}

	public string[] Domains { get; }

	public string Pattern { get; }

	public string HRef { get; }

	public string IdField { get; }

	/// <summary>Reads the repositories of the "citation-repositories" list.</summary>
	public static List<CitationRepository> GetCitationRepositories(PropertiesContext propertiesContext)
	{
		var result = new List<CitationRepository>();
		var list = propertiesContext.File?.DocumentElement?.SelectSingleNode("p[@k='citation-repositories']") as XmlElement;
		if (list == null)
		{
			return result;
		}
		foreach (XmlElement item in list.SelectNodes("p"))
		{
			result.Add(new CitationRepository(
				propertiesContext.File.GetValueString(item, "citation-repository.domains"),
				propertiesContext.File.GetValueString(item, "citation-repository.pattern"),
				propertiesContext.File.GetValueString(item, "citation-repository.href"),
				propertiesContext.File.GetValueString(item, "citation-repository.id-field")));
		}
		return result;
	}
}
