namespace CalnoVia.Genealogy;

/// <summary>
/// Decides in which parts of the output a person is shown, by the person's group (whether the
/// person is in the book and whether the person's details are limited) and the options set for
/// that group. A person in the Bio group is always shown.
/// </summary>
public class PersonFilter
{
	private readonly Dictionary<(PersonFilterGroup, PersonFilterArea), bool> _filters = new Dictionary<(PersonFilterGroup, PersonFilterArea), bool>();

	public PersonFilter(IPersonFilterInitializer initializer)
	{
		initializer?.Initialize(this);
	}

	/// <summary>Gets the option key (after "people.") of a group and area, e.g. "descendancy-header".</summary>
	public string GetFilterKey(PersonFilterGroup group, PersonFilterArea area)
	{
		return group.ToString().ToLowerInvariant() + "-" + area.ToString().ToLowerInvariant();
	}

	public void SetFilter(PersonFilterGroup group, PersonFilterArea area, bool show)
	{
		_filters[(group, area)] = show;
	}

	public static PersonFilterGroup GetGroup(Person person)
	{
		bool excluded = person.Included != PersonIncluded.Default;
		bool limited = person.Limited != PersonLimited.Default;
		return excluded ? (limited ? PersonFilterGroup.Blood : PersonFilterGroup.Descendancy) : (limited ? PersonFilterGroup.Ancestry : PersonFilterGroup.Bio);
	}

	/// <summary>Gets the option area an area is decided by.</summary>
	public static PersonFilterArea GetOptionArea(PersonFilterArea area)
	{
		return area switch
		{
			<= PersonFilterArea.Markup => area,
			PersonFilterArea.HasLifespan or PersonFilterArea.Index or PersonFilterArea.NameIndex or PersonFilterArea.CollatedNames => PersonFilterArea.Name,
			PersonFilterArea.Gallery => PersonFilterArea.Markup,
			_ => PersonFilterArea.People,
		};
	}

	/// <summary>
	/// Gets whether the person is shown in the area: always for the Bio group, else as the option
	/// for the person's group says (not shown when unset). A missing person is not shown.
	/// </summary>
	public bool ShowPersonByArea(Person? person, PersonFilterArea area)
	{
		if (person == null)
		{
			return false;
		}
		var group = GetGroup(person);
		if (group == PersonFilterGroup.Bio)
		{
			return true;
		}
		return _filters.TryGetValue((group, GetOptionArea(area)), out bool show) && show;
	}

	/// <summary>
	/// Gets whether a tag is shown for the participant: the participant's details are shown and
	/// every other principal of the tag may be named.
	/// </summary>
	public bool ShowTag(Participant participant, Tag tag)
	{
		if (participant?.Person != null && !ShowPersonByArea(participant.Person, PersonFilterArea.Details))
		{
			return false;
		}
		foreach (var other in tag.Participants)
		{
			if (other.IsPrincipal && other.Person != null && other.Person != participant?.Person && !ShowPersonByArea(other.Person, PersonFilterArea.People))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>Gets whether the family section note shared with a partner is shown.</summary>
	public bool ShowTagFsn(Person partner) => ShowPersonByArea(partner, PersonFilterArea.Details);
}
