namespace CalnoVia.Genealogy;

/// <summary>
/// The tag types of the loaded data, found by key (ignoring case).
/// </summary>
public class GenTagTypes
{
	private readonly Dictionary<string, GenTagType> _byKey = new Dictionary<string, GenTagType>(StringComparer.OrdinalIgnoreCase);
	private readonly List<GenTagType> _list = new List<GenTagType>();

	public int Count => _list.Count;

	public void AddTagType(GenTagType tagType)
	{
		if (_byKey.TryGetValue(tagType.Key, out var old))
		{
			_list.Remove(old);
		}
		_byKey[tagType.Key] = tagType;
		_list.Add(tagType);
	}

	public bool TryGetTagTypeByKey(string key, out GenTagType tagType) => _byKey.TryGetValue(key ?? string.Empty, out tagType);

	public List<GenTagType> GetTagTypeList() => new List<GenTagType>(_list);
}
