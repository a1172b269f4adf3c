using System.Xml;

namespace CalnoVia.Genealogy;

/// <summary>
/// The relationship sentences of a language, read from its Languages\&lt;culture&gt;-relationships.xml:
/// <c>&lt;relationships&gt;&lt;r s="2" t="1" a="nephew or niece of [P1]" m="nephew of [P1]" f="niece of [P1]"/&gt;…</c>,
/// where s and t count the generations from the subject and from the target up to their nearest
/// common ancestor (s="0" t="1": the subject is a parent of the target; s="1" t="1": siblings),
/// a is the sentence, m and f its male and female forms (optional).
/// </summary>
public class RelationshipTemplates
{
	private readonly Dictionary<(int, int), RelationshipTemplate> _templates = new Dictionary<(int, int), RelationshipTemplate>();

	public RelationshipTemplates(string filePath)
	{
		var document = new XmlDocument();
		document.Load(filePath);
		foreach (XmlElement element in document.DocumentElement!.SelectNodes("r")!)
		{
			var key = (int.Parse(element.GetAttribute("s")), int.Parse(element.GetAttribute("t")));
			_templates[key] = new RelationshipTemplate(element.GetAttribute("a"), element.GetAttributeNode("m")?.Value, element.GetAttributeNode("f")?.Value);
		}
	}

	/// <summary>The sentence of a relationship that the file doesn't name; null for none.</summary>
	public RelationshipTemplate? DistantRelationship { get; set; }

	/// <summary>The sentence for the generations up to the common ancestor, else <see cref="DistantRelationship"/>.</summary>
	public RelationshipTemplate? GetTemplate(int subjectGenerations, int targetGenerations)
	{
		return _templates.TryGetValue((subjectGenerations, targetGenerations), out RelationshipTemplate? template) ? template : DistantRelationship;
	}
}
