using System.Collections;

namespace CalnoVia.Genealogy;

/// <summary>
/// The participants of a tag or family, in order.
/// </summary>
public class Participants : IEnumerable<Participant>
{
	private readonly List<Participant> _items = new List<Participant>();

	public int Count => _items.Count;

	public Participant this[int index] => _items[index];

	public void Add(Participant participant) => _items.Add(participant);

	/// <summary>Adds an empty place (no person), e.g. for an unknown parent.</summary>
	public void AddNull(ParticipantCode code, string role) => _items.Add(new Participant(null, code, false, role));

	/// <summary>Adds a participant whose person is set later (<see cref="Participant.Update"/>).</summary>
	public void AddNull(Participant participant) => _items.Add(participant);

	public void Add(Participants participants)
	{
		foreach (var participant in participants)
		{
			_items.Add(participant);
		}
	}

	/// <summary>Gets the participant for the person, or null when the person does not take part.</summary>
	public Participant? Get(Person? person)
	{
		if (person == null)
		{
			return null;
		}
		foreach (var participant in _items)
		{
			if (participant.Person == person)
			{
				return participant;
			}
		}
		return null;
	}

	/// <summary>Gets the first participant with all the bits of the code, or null.</summary>
	public Participant? GetFirst(ParticipantCode code)
	{
		foreach (var participant in _items)
		{
			if ((participant.Code & code) == code)
			{
				return participant;
			}
		}
		return null;
	}

	/// <summary>Gets the first principal other than the person (e.g. the other partner of a marriage), or null.</summary>
	public Participant? GetOtherPrincipal(Person person)
	{
		foreach (var participant in _items)
		{
			if (participant.IsPrincipal && participant.Person != null && participant.Person != person)
			{
				return participant;
			}
		}
		return null;
	}

	/// <summary>Gets the other parent of a family in which the person is a parent, or null.</summary>
	public Participant? GetSpouseOf(Person person)
	{
		foreach (var participant in _items)
		{
			if (participant.IsParent && participant.Person != null && participant.Person != person)
			{
				return participant;
			}
		}
		return null;
	}

	public bool IsParent(Person? person) => Get(person)?.IsParent == true;

	public bool IsChild(Person? person) => Get(person)?.IsChild == true;

	/// <summary>Gets whether the person takes part and this is the person's primary tag.</summary>
	public bool IsPrimaryFor(Person person) => Get(person)?.IsPrimary == true;

	public Participants Filter(ParticipantFilter filter)
	{
		var result = new Participants();
		foreach (var participant in _items)
		{
			if (filter(participant))
			{
				result.Add(participant);
			}
		}
		return result;
	}

	/// <summary>Sets each participant's label from the roles of the tag's type.</summary>
	public void SetLabels(Tag tag)
	{
		foreach (var participant in _items)
		{
			participant.SetLabel(tag);
		}
	}

	/// <summary>Sorts by birth date; those without a known birth keep their order after the others.</summary>
	public void SortByBirth()
	{
		var known = _items.Where(p => BirthDate(p) != null).ToList();
		var sorted = known.OrderBy(BirthDate, Comparer<GenDateRange?>.Create((x, y) => x!.CompareTo(y!))).ToList();
		sorted.AddRange(_items.Where(p => BirthDate(p) == null));
		_items.Clear();
		_items.AddRange(sorted);
	}

	private static GenDateRange? BirthDate(Participant participant)
	{
		var birth = participant.Person?.Birth;
		var date = birth?.SortDate ?? birth?.Date;
		return date != null && date.Year != 0 ? date : null;
	}

	public IEnumerator<Participant> GetEnumerator() => _items.GetEnumerator();

	IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
}
