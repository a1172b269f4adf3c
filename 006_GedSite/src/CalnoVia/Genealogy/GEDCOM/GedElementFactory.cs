using System.Collections.Generic;

namespace CalnoVia.GEDCOM;

/// <summary>
/// Makes the elements of a <see cref="GedDocument"/>. The loader rules add the tags they know
/// (<see cref="GedcomLoaderRules.AddTagsToFactory"/>); elements with those tags are marked
/// <see cref="GedElement.IsKnownTag"/>, and tag strings are shared between elements.
/// </summary>
public class GedElementFactory
{
	private readonly Dictionary<string, string> _tags = new Dictionary<string, string>();

	public void AddTag(string tag)
	{
		_tags[tag] = tag;
	}

	public bool IsKnownTag(string tag) => _tags.ContainsKey(tag);

	public GedElement Create(int level, string xref, string tag, string value)
	{
		bool known = _tags.TryGetValue(tag, out string? shared);
		return new GedElement(level, xref, shared ?? tag, value) { IsKnownTag = known };
	}
}
