namespace CalnoVia.Genealogy;

/// <summary>
/// The pages that refer to people, and the references to each person, so that a person's entry
/// can list where else the person appears.
/// </summary>
public class PersonReferences
{
	private readonly Dictionary<string, PersonReferenceSource> _sources = new Dictionary<string, PersonReferenceSource>(StringComparer.OrdinalIgnoreCase);
	private readonly Dictionary<Person, List<PersonReference>> _references = new Dictionary<Person, List<PersonReference>>();
	private int _count;

	public PersonReferenceSource AddSource(string key, string title, PersonReferenceSourceType type)
	{
		var source = new PersonReferenceSource(key, title, type, _sources.Count);
		_sources[key ?? string.Empty] = source;
		return source;
	}

	public PersonReferenceSource? GetSource(string key) => _sources.TryGetValue(key ?? string.Empty, out var source) ? source : null;

	/// <summary>Adds a reference; the same link from the same source is kept once.</summary>
	public void AddReference(Person? person, string hRef, PersonReferenceSource source)
	{
		if (person == null || source == null)
		{
			return;
		}
		if (!_references.TryGetValue(person, out var list))
		{
			_references.Add(person, list = new List<PersonReference>());
		}
		if (!list.Any(r => r.Source == source && r.HRef == hRef))
		{
			list.Add(new PersonReference(person, hRef, source, _count++));
		}
	}

	/// <summary>
	/// Gets the person's reference after the given one (the first when null); null after the last.
	/// </summary>
	public PersonReference? GetReference(Person person, PersonReference? previous)
	{
		if (person == null || !_references.TryGetValue(person, out var list))
		{
			return null;
		}
		int index = previous == null ? 0 : list.IndexOf(previous) + 1;
		return index > 0 || previous == null ? (index < list.Count ? list[index] : null) : null;
	}
}
