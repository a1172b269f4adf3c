namespace CalnoVia.Genealogy;

/// <summary>
/// The sources the output refers to, each once, in ID order.
/// </summary>
public class SourceReferences
{
	private readonly SortedDictionary<int, SourceReference> _references = new SortedDictionary<int, SourceReference>();

	public int Count => _references.Count;

	public void AddReference(int sourceID)
	{
		if (sourceID >= 0 && !_references.ContainsKey(sourceID))
		{
			_references.Add(sourceID, new SourceReference(sourceID));
		}
	}

	public void AddReference(Citation citation) => AddReference(citation?.SourceID ?? -1);

	public List<SourceReference> ToList() => _references.Values.ToList();
}
