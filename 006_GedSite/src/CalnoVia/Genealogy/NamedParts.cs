using System.Collections;
using CalnoVia.Utility;

namespace CalnoVia.Genealogy;

/// <summary>
/// Named text parts of a record (a name's Given/Surname, a place's City/State, a memo's NOTE,
/// a source's Title…). Names are matched ignoring case; a missing part reads as the empty string.
/// </summary>
public class NamedParts : INamedParts, IEnumerable<KeyValuePair<string, string>>
{
	private readonly List<string> _order = new List<string>();
	private readonly Dictionary<string, string> _parts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

	public NamedParts()
	{
	}

	public NamedParts(string text)
	{
		if (!string.IsNullOrEmpty(text))
		{
			this["Text"] = text;
		}
	}

	public int Count => _parts.Count;

	/// <summary>The part names in the order they were first set.</summary>
	public IReadOnlyList<string> Names => _order;

	public string this[string name]
	{
		get => name != null && _parts.TryGetValue(name, out string value) ? value : string.Empty;
		set
		{
			if (!_parts.ContainsKey(name))
			{
				_order.Add(name);
			}
			_parts[name] = value ?? string.Empty;
		}
	}

	public bool Contains(string name) => _parts.ContainsKey(name);

	public void Remove(string name)
	{
		if (_parts.Remove(name))
		{
			_order.RemoveAll(n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
		}
	}

	/// <summary>
	/// Joins the non-empty parts, in order, with the delimiter.
	/// </summary>
	public string Join(IEnumerable<string> names, string delimiter)
	{
		return string.Join(delimiter, names.Select(n => this[n]).Where(v => !string.IsNullOrWhiteSpace(v)).Select(v => v.Trim()));
	}

	public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
	{
		foreach (var name in _order)
		{
			yield return new KeyValuePair<string, string>(name, _parts[name]);
		}
	}

	IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

	public override string ToString() => string.Join(" ", _order.Select(n => _parts[n]).Where(v => v.Length > 0));
}
