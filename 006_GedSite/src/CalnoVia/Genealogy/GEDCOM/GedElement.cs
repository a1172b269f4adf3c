using System.Collections.Generic;

namespace CalnoVia.GEDCOM;

/// <summary>
/// One GEDCOM line with the lines below it: level, optional cross-reference id, tag and value.
/// CONC and CONT lines are not kept as elements; their text is joined into the value.
/// </summary>
public class GedElement
{
	private List<GedElement>? _children;

	public GedElement(int level, string xref, string tag, string value)
	{
		Level = level;
		Xref = xref;
		Tag = tag;
		Value = value;
	}

	public int Level { get; }

	/// <summary>The record's id without the @ signs ("I1"), or "" when the line has none.</summary>
	public string Xref { get; }

	public string Tag { get; }

	public string Value { get; set; }

	public GedElement? Parent { get; private set; }

	/// <summary>Line number in the file (1-based).</summary>
	public int LineNumber { get; set; }

	/// <summary>True when the rules name the tag (see <see cref="GedElementFactory"/>).</summary>
	public bool IsKnownTag { get; set; }

	public IReadOnlyList<GedElement> Children => (IReadOnlyList<GedElement>?)_children ?? System.Array.Empty<GedElement>();

	/// <summary>The value read as a pointer ("@I1@" gives "I1"), else "".</summary>
	public string Pointer => Value.Length > 2 && Value[0] == '@' && Value[Value.Length - 1] == '@'
		? Value.Substring(1, Value.Length - 2) : string.Empty;

	public void Add(GedElement child)
	{
		child.Parent = this;
		(_children ??= new List<GedElement>()).Add(child);
	}

	/// <summary>The first child with the tag, or null.</summary>
	public GedElement? Find(string tag)
	{
		if (_children != null)
		{
			foreach (GedElement child in _children)
			{
				if (child.Tag == tag)
				{
					return child;
				}
			}
		}
		return null;
	}

	public IEnumerable<GedElement> FindAll(string tag)
	{
		if (_children != null)
		{
			foreach (GedElement child in _children)
			{
				if (child.Tag == tag)
				{
					yield return child;
				}
			}
		}
	}

	/// <summary>The value of the first child with the tag, or "".</summary>
	public string ChildValue(string tag) => Find(tag)?.Value ?? string.Empty;

	public override string ToString() => Xref.Length > 0 ? $"{Level} @{Xref}@ {Tag} {Value}" : $"{Level} {Tag} {Value}";
}
