using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml;
using CalnoVia.Utility;

namespace CalnoVia.GEDCOM;

/// <summary>
/// The rules for reading GEDCOM files, from gedcom.xml: sets of rules named for a writing
/// program (the HEAD.SOUR value) and optionally one of its versions, each later set adding to or
/// replacing the entries of the earlier ones.
/// </summary>
/// <remarks>
/// <code>
/// &lt;gedcom&gt;
///   &lt;rules name="Default"&gt;
///     &lt;tag tag="BIRT" name="Birth" group="Birth"/&gt;      (a tag type; label="" optional)
///     &lt;keyword tag="TITL" part="Title"/&gt;               (a part of SOUR records)
///   &lt;/rules&gt;
///   &lt;rules name="FAMILY_HISTORIAN" application="Family Historian"/&gt;
///   &lt;rules name="FAMILY_HISTORIAN" version="7"&gt;...&lt;/rules&gt;
/// &lt;/gedcom&gt;
/// </code>
/// </remarks>
public class GedcomLoaderRules
{
	private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	private readonly Dictionary<string, GedTagRule> _tags = new Dictionary<string, GedTagRule>();
	private readonly Dictionary<string, string> _keywords = new Dictionary<string, string>();
	private readonly List<string> _loadedSets = new List<string>();

	/// <summary>The name of the program that wrote the file, from the last set that names one.</summary>
	public string Application { get; private set; } = string.Empty;

	public void LoadRuleTagSet(string rulePath, string name, string version)
	{
		XmlDocument document = new XmlDocument();
		document.Load(rulePath);
		bool found = false;
		foreach (XmlElement rules in document.DocumentElement!.SelectNodes("rules")!)
		{
			if (rules.GetAttribute("name") != name || rules.GetAttribute("version") != version)
			{
				continue;
			}
			found = true;
			if (rules.HasAttribute("application"))
			{
				Application = rules.GetAttribute("application");
			}
			foreach (XmlElement tag in rules.SelectNodes("tag")!)
			{
				GedTagRule rule = new GedTagRule(tag.GetAttribute("tag"), tag.GetAttribute("name"),
					tag.GetAttribute("label"), tag.GetAttribute("group"));
				_tags[rule.Tag] = rule;
			}
			foreach (XmlElement keyword in rules.SelectNodes("keyword")!)
			{
				_keywords[keyword.GetAttribute("tag")] = keyword.GetAttribute("part");
			}
		}
		if (found)
		{
			_loadedSets.Add(version.Length > 0 ? name + " " + version : name);
		}
		else if (version.Length == 0)
		{
			Application = name;
		}
	}

	/// <summary>The major part of a version: "7.0.3" gives "7".</summary>
	public string GetMajorVersion(string version)
	{
		int dot = version.IndexOf('.');
		return dot < 0 ? version : version.Substring(0, dot);
	}

	public void ShowRules()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("GEDCOM rules: " + string.Join(", ", _loadedSets) + "; application \"" + Application + "\"");
		foreach (GedTagRule rule in _tags.Values)
		{
			sb.AppendLine("  tag " + rule);
		}
		foreach (KeyValuePair<string, string> keyword in _keywords)
		{
			sb.AppendLine("  source keyword " + keyword.Key + " = " + keyword.Value);
		}
		log.WriteLine(sb.ToString());
	}

	public void AddTagTypesToDocument(GedDocument document)
	{
		foreach (GedTagRule rule in _tags.Values)
		{
			document.TagRules[rule.Tag] = rule;
		}
	}

	public void AddSourceKeywordsToDocument(GedDocument document)
	{
		foreach (KeyValuePair<string, string> keyword in _keywords)
		{
			document.SourceKeywords[keyword.Key] = keyword.Value;
		}
	}

	public void AddTagsToFactory(GedElementFactory factory)
	{
		foreach (string tag in _tags.Keys)
		{
			factory.AddTag(tag);
		}
		foreach (string tag in _keywords.Keys)
		{
			factory.AddTag(tag);
		}
	}
}
