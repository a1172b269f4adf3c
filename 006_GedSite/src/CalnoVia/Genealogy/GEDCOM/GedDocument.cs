using System.Collections.Generic;
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.Properties;

namespace CalnoVia.GEDCOM;

/// <summary>
/// A GEDCOM file read into a tree (<see cref="Children"/>: the level-0 records), with what the
/// loader rules and the program's settings tell the converter about it.
/// </summary>
public class GedDocument
{
	private readonly Dictionary<string, GedElement> _records = new Dictionary<string, GedElement>();

	public GedDocument(Encoding fileEncoding)
	{
		FileEncoding = fileEncoding;
	}

	public Encoding FileEncoding { get; }

	/// <summary>The level-0 records in file order.</summary>
	public List<GedElement> Children { get; } = new List<GedElement>();

	/// <summary>The program that wrote the file, as the loader rules name it ("Family Historian").</summary>
	public string SourceApplication { get; set; } = string.Empty;

	public string SourceApplicationVersion { get; set; } = string.Empty;

	public int SourceApplicationMajorVersion { get; set; }

	public PropertyFile? PropertyCollection { get; set; }

	public GedElementFactory ElementFactory { get; } = new GedElementFactory();

	public GedLineEditor? Editor { get; set; }

	public ISourceTemplateMaker? SourceTemplateMaker { get; set; }

	public NoteTextConverter? NoteTextConverter { get; set; } = new NoteTextConverter();

	/// <summary>Tag types by GEDCOM tag, from the loader rules.</summary>
	public Dictionary<string, GedTagRule> TagRules { get; } = new Dictionary<string, GedTagRule>();

	/// <summary>Source part names by the GEDCOM tag that holds them in a SOUR record, from the loader rules.</summary>
	public Dictionary<string, string> SourceKeywords { get; } = new Dictionary<string, string>();

	public void AddRecord(GedElement record)
	{
		Children.Add(record);
		if (record.Xref.Length > 0)
		{
			_records[record.Xref] = record;
		}
	}

	/// <summary>The record with the id ("I1" or "@I1@"), or null.</summary>
	public GedElement? GetRecord(string xref)
	{
		xref = xref.Trim('@');
		return _records.TryGetValue(xref, out GedElement? record) ? record : null;
	}
}
