using CalnoVia.Utility;

namespace CalnoVia.Genealogy;

/// <summary>
/// The parts a citation is formatted from: the citation's own (Page, Text…), else its source's.
/// </summary>
public class CitationParts : INamedParts
{
	private readonly Citation _citation;

	public CitationParts(Citation citation)
	{
		_citation = citation;
	}

	public string this[string name]
	{
		get
		{
			string value = _citation.Parts[name];
			return value.Length > 0 || _citation.Source == null ? value : _citation.Source.Parts[name];
		}
	}

	public int Count => _citation.Parts.Names.Union(_citation.Source?.Parts.Names ?? Array.Empty<string>()).Count();
}
