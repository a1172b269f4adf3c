using System.Collections;

namespace CalnoVia.Genealogy;

/// <summary>
/// Named values kept with a person (custom flags of the data, the sequence number of a book run…).
/// Names are matched ignoring case; a missing value reads as the empty string.
/// </summary>
public class PersonAttributes : IEnumerable<KeyValuePair<string, string>>
{
	private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

	public string this[string name]
	{
		get => _values.TryGetValue(name, out string value) ? value : string.Empty;
		set => _values[name] = value ?? string.Empty;
	}

	public int Count => _values.Count;

	public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => _values.GetEnumerator();

	IEnumerator IEnumerable.GetEnumerator() => _values.GetEnumerator();
}
