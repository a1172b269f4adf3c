namespace CalnoVia.Genealogy;

/// <summary>
/// A family: its parents and children as participants (parents with the Spouse code, children
/// with the Child code), its marriage and exhibits. A loader adds the family to each member's
/// <see cref="Person.Families"/>.
/// </summary>
public class Family : IHasID, IHasExhibits
{
	private GenDateRange? _sortDate;

	public Family(int id)
	{
		ID = id;
	}

	public int ID { get; }

	public Participants Participants { get; set; } = new Participants();

	public Exhibits Exhibits { get; } = new Exhibits();

	/// <summary>The marriage (or other union) event of the parents; null when none.</summary>
	public TagEvent? Marriage { get; set; }

	/// <summary>The date the family sorts by: the one assigned, else the marriage's sort date, else an empty date.</summary>
	public GenDateRange SortDate => _sortDate ?? Marriage?.SortDate ?? new GenDateRange();

	public void AssignSortDate(GenDateRange? sortDate) => _sortDate = sortDate;

	/// <summary>Adds a parent with the code for the person's sex.</summary>
	public Participant AddParent(Person person, string role = "Parent")
	{
		var participant = new Participant(person, Participant.CodeByGenderForParent(person), true, role);
		Participants.Add(participant);
		return participant;
	}

	/// <summary>Adds a child with the code for the person's sex.</summary>
	public Participant AddChild(Person person, string role = "Child")
	{
		var participant = new Participant(person, ParticipantCode.Child, false, role);
		participant.Code = participant.CodeByGenderForChild();
		Participants.Add(participant);
		return participant;
	}

	public override string ToString() => "Family " + ID;
}
