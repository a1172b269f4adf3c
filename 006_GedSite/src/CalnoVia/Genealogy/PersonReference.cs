namespace CalnoVia.Genealogy;

/// <summary>
/// A reference to a person from a page: the page (source) and the link to the place on it.
/// </summary>
public class PersonReference : IComparable<PersonReference>
{
	public PersonReference(Person person, string hRef, PersonReferenceSource source, int order)
	{
		Person = person;
		HRef = hRef ?? string.Empty;
		Source = source;
		Order = order;
	}

	public Person Person { get; }

	public string HRef { get; }

	public PersonReferenceSource Source { get; }

	/// <summary>The order in which the reference was added.</summary>
	public int Order { get; }

	/// <summary>Orders by the source's title, then the order the sources and references were added.</summary>
	public int CompareTo(PersonReference other)
	{
		int result = string.Compare(Source.Title, other.Source.Title, StringComparison.CurrentCultureIgnoreCase);
		if (result == 0)
		{
			result = Source.Order.CompareTo(other.Source.Order);
		}
		return result != 0 ? result : Order.CompareTo(other.Order);
	}
}
