using CalnoVia.Genealogy;
using System.Collections.Generic;

namespace GedSite;

/// <summary>
/// A class that handles Family participant logic, including filtering.
/// </summary>
internal sealed class FamilyParticipants
{
	#region Fields (6) 

	public bool AllSpouses { get; set; }
	private readonly OutputContext _outputContext;
	private readonly bool _showNonPrimary;
	private Person? _subject;
	public string RoleSubject;
	public string RolePartner;
	public string RoleChild;

	#endregion Fields 

	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FamilyParticipants"/> class.
	/// </summary>
	/// <param name="outputContext">The output context.</param>
	public FamilyParticipants(OutputContext outputContext)
	{
		_outputContext = outputContext;
		_showNonPrimary = outputContext.PropertiesContext.File.GetValueBoolean("people.show-non-primary-parents", false);
		RoleSubject = "Subject";
		RolePartner = "Partner";
		RoleChild = "Child";
		AllSpouses = false;
	}

	#endregion Constructors 

	#region Methods (9) 

	/// <summary>
	/// Gets the families, with participants filtered for exclusion, of the given person where person is a parent.
	/// </summary>
	/// <param name="person">The person.</param>
	/// <returns></returns>
	public List<Family> GetFilteredFamiliesOfParent(Person person)
	{
		List<Family> families = new List<Family>(person.Families.Count);
		_subject = person;

		for (int i = 0; i < person.Families.Count; i++)
		{
			Family family = person.Families[i];
			Participant participant = family.Participants.Get(person);

			if (participant.IsParent && (participant.IsPrimary || _showNonPrimary))
			{
				Family filteredFamily = GetFilteredFamily(person.Families[i]);
				if (filteredFamily != null)
				{
					filteredFamily.Exhibits.Add(family.Exhibits);
					families.Add(filteredFamily);
				}
			}
		}
		return families;
	}

	/// <summary>
	/// Gets a filtered family whose participants have been filtered for visibility.
	/// </summary>
	/// <param name="family">The family.</param>
	/// <returns></returns>
	private Family? GetFilteredFamily(Family family)
	{
		Participants participants = GetFilteredParticipants(_subject, family.Participants);
		Family filteredFamily = new Family(-1);
		foreach (var participant in participants)
		{
			if (participant.Person != _subject && participant.IsParent)
			{
				filteredFamily.Marriage = family.Marriage;
			}
		}

		if (participants.Count <= 1)
		{
			return null;
		}
		filteredFamily.Participants = participants;
		return filteredFamily;
	}

	/// <summary>
	/// Gets a value indicating whether a participant should be visible.
	/// </summary>
	/// <param name="participant">The participant.</param>
	/// <returns>
	///   <c>true</c> if the participant should be visible; otherwise, <c>false</c>.
	/// </returns>
	private bool GetFamilyParticipantsFilter(Participant participant)
	{
		if (participant.Person == _subject)
		{
			return true;
		}
		if (participant.IsParent)
		{
			if (_outputContext.PersonFilter.ShowPersonByArea(participant.Person!, PersonFilterArea.Parent))
			{
				return true;
			}
		}
		else if (participant.IsChild)
		{
			if (_outputContext.PersonFilter.ShowPersonByArea(participant.Person!, PersonFilterArea.Child))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Gets the filtered spouses for the specified person.
	/// </summary>
	/// <param name="person">The person.</param>
	/// <returns></returns>
	public List<Person> GetFilteredSpouses(Person person)
	{
		List<Person> list = new List<Person>();
		for (int i = 0; i < person.Families.Count; i++)
		{
			Family family = person.Families[i];
			if (family.Participants.IsParent(person))
			{
				Participant participant = family.Participants.GetSpouseOf(person);
				if (_outputContext.PersonFilter.ShowPersonByArea(participant.Person!, PersonFilterArea.Parent))
				{
					list.Add(participant.Person!);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Filters out participants that should not be displayed.
	/// </summary>
	/// <param name="family">The family.</param>
	/// <returns></returns>
	public Participants GetFilteredParticipants(Person person, Participants family)
	{
		// set member variable for usage below.
		_subject = person;

		int childCount = 0;
		bool foundPartner = false;
		Participants temp = family.Filter(GetFamilyParticipantsFilter);
		Participants fam = new Participants();

		foreach (var par in temp)
		{
			if (par.IsPrimary || _showNonPrimary)
			{
				string role = string.Empty;

				if (par.IsPrimary || (!(par.Person.Father == person || par.Person.Mother == person)))
				{
					if (par.Person == _subject)
					{
						role = RoleSubject;
					}
					else if (par.IsParent)
					{
						role = RolePartner;
						foundPartner = true;
					}
					else if (par.IsChild)
					{
						role = RoleChild;
						childCount++;
					}
					Participant clone = par.Clone(par.Code);
					clone.Role = role;
					if (role == RoleChild)
					{
						clone.Code = ParticipantCode.Child | clone.CodeByGenderForChild();
					}
					else
					{
						clone.Code = ParticipantCode.Spouse | clone.CodeByGenderForParent();
					}
					fam.Add(clone);
				}
			}
		}
		if (childCount > 0 || (AllSpouses && foundPartner))
		{
			return fam;
		}
		return new Participants();
	}

	/// <summary>
	/// Gets a value indicating whether a participant should be visible.
	/// </summary>
	/// <param name="participant">The participant.</param>
	/// <returns>
	///   <c>true</c> if the participant should be visible; otherwise, <c>false</c>.
	/// </returns>
	public bool GetChildrenFilter(Participant participant)
	{
		if ((participant.IsChild && _outputContext.PersonFilter.ShowPersonByArea(participant.Person!, PersonFilterArea.Child)))
		{
			return true;
		}
		return false;
	}

	public bool GetPrimaryChildrenFilter(Participant participant)
	{
		if (participant.IsChild && participant.IsPrimary && _outputContext.PersonFilter.ShowPersonByArea(participant.Person!, PersonFilterArea.Child))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gets children from the families.
	/// </summary>
	/// <param name="families">The families.</param>
	/// <returns></returns>
	public Participants GetChildren(List<Family> families)
	{
		return GetChildren(families, GetChildrenFilter);
	}

	/// <summary>
	/// Gets children from the families that meet the supplied criteria.
	/// </summary>
	/// <param name="families">The families.</param>
	/// <param name="filter">The filter.</param>
	/// <returns></returns>
	public Participants GetChildren(List<Family> families, ParticipantFilter filter)
	{
		Participants children = new Participants();
		for (int i = 0; i < families.Count; i++)
		{
			Participants items = families[i].Participants.Filter(filter);
			for (int j = 0; j < items.Count; j++)
			{
				children.Add(items[j]);
			}
		}
		children.SortByBirth();
		return children;
	}

	public Person? GetParent(Person? parent)
	{
		if (parent != null && _outputContext.PersonFilter.ShowPersonByArea(parent, PersonFilterArea.Parent))
		{
			return parent;
		}
		return null;
	}

	#endregion Methods 
}
