namespace CalnoVia.Genealogy;

/// <summary>
/// A page (or part of a page) that refers to people.
/// </summary>
public class PersonReferenceSource
{
	public PersonReferenceSource(string key, string title, PersonReferenceSourceType type, int order)
	{
		Key = key;
		Title = title ?? string.Empty;
		Type = type;
		Order = order;
	}

	public string Key { get; }

	public string Title { get; }

	public PersonReferenceSourceType Type { get; }

	/// <summary>The order in which the source was added.</summary>
	public int Order { get; }

	public override string ToString() => Title;
}
