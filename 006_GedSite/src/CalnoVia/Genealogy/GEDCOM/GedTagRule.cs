namespace CalnoVia.GEDCOM;

/// <summary>A GEDCOM tag that the loader rules make a tag type of: &lt;tag tag="BIRT" name="Birth" group="Birth"/&gt;.</summary>
public class GedTagRule
{
	public GedTagRule(string tag, string name, string label, string group)
	{
		Tag = tag;
		Name = name;
		Label = label;
		Group = group;
	}

	public string Tag { get; }

	/// <summary>The tag type's name ("Birth").</summary>
	public string Name { get; }

	/// <summary>The label shown for the tag, or "" to use <see cref="Name"/>.</summary>
	public string Label { get; }

	/// <summary>The name of the tag group (<c>CalnoVia.Genealogy.TagGroup</c>), or "".</summary>
	public string Group { get; }

	public override string ToString() => $"{Tag} = {Name} ({Group})";
}
