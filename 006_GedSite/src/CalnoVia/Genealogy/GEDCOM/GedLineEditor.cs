using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using CalnoVia.Properties;

namespace CalnoVia.GEDCOM;

/// <summary>
/// Edits the values of GEDCOM lines as they are read, with the user's list of edits
/// (property "gedcom-editors.editors"): each edit names a subject tag, optionally the tag of
/// its parent, and a regular expression with its replacement.
/// </summary>
public class GedLineEditor
{
	private const string kEditors = "gedcom-editors.editors";
	private readonly List<(string ParentTag, string SubjectTag, Regex Pattern, string Replacement)> _edits =
		new List<(string, string, Regex, string)>();

	public int Count => _edits.Count;

	public void Add(string parentTag, string subjectTag, string pattern, string replacement)
	{
		_edits.Add((parentTag, subjectTag, new Regex(pattern, RegexOptions.CultureInvariant), replacement));
	}

	/// <summary>The editor of the enabled edits in the property file, or null when there are none.</summary>
	public static GedLineEditor? EditorFromPropertyFile(PropertyFile propertyFile)
	{
		XmlElement? editors = propertyFile.GetValueElement(kEditors);
		if (editors is null)
		{
			return null;
		}
		GedLineEditor editor = new GedLineEditor();
		foreach (XmlElement item in editors.SelectNodes("p")!)
		{
			string pattern = propertyFile.GetValueString(item, "gedline-editor.pattern");
			if (pattern.Length > 0 && propertyFile.GetEnabled(item))
			{
				editor.Add(propertyFile.GetValueString(item, "gedline-editor.parent-tag"),
					propertyFile.GetValueString(item, "gedline-editor.subject-tag"),
					pattern,
					propertyFile.GetValueString(item, "gedline-editor.replacement"));
			}
		}
		return editor.Count > 0 ? editor : null;
	}

	/// <summary>Applies the edits that match the element's tag (and its parent's tag) to its value.</summary>
	public void Edit(GedElement element)
	{
		foreach (var edit in _edits)
		{
			if ((edit.SubjectTag.Length == 0 || edit.SubjectTag == element.Tag)
				&& (edit.ParentTag.Length == 0 || edit.ParentTag == element.Parent?.Tag))
			{
				element.Value = edit.Pattern.Replace(element.Value, edit.Replacement);
			}
		}
	}
}
