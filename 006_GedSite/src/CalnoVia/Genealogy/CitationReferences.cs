namespace CalnoVia.Genealogy;

/// <summary>
/// The numbered notes of a person's entry or chapter. The same text gets the same number.
/// </summary>
public class CitationReferences
{
	private readonly List<CitationReference> _references = new List<CitationReference>();

	public CitationReferences(List<CitationRepository>? repositories)
	{
		Repositories = repositories ?? new List<CitationRepository>();
	}

	public List<CitationRepository> Repositories { get; }

	/// <summary>The number of the set, which makes the note anchors unique in a chapter.</summary>
	public int SetNumber { get; set; }

	public int Count => _references.Count;

	/// <summary>Adds a note and gets its number (from 1); a note with the same text keeps its number.</summary>
	public int AddReference(Citation? citation, string text)
	{
		int index = _references.FindIndex(r => r.Text == text);
		if (index >= 0)
		{
			return index + 1;
		}
		_references.Add(new CitationReference(_references.Count + 1, text, citation));
		return _references.Count;
	}

	public int AddReference(string text) => AddReference(null, text);

	/// <summary>Gets whether a note of the source has this text.</summary>
	public bool ContainsReference(int sourceID, string text) => _references.Any(r => r.SourceID == sourceID && r.Text == text);

	/// <summary>Gets whether a note of the source was added already.</summary>
	public bool ContainsSource(int sourceID) => _references.Any(r => r.SourceID == sourceID);

	public List<CitationReference> GetReferences() => new List<CitationReference>(_references);

	public void Clear() => _references.Clear();
}
