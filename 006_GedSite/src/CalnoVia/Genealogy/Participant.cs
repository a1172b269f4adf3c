namespace CalnoVia.Genealogy;

/// <summary>
/// A person taking part in a tag (event) or a family, with the role the person has there.
/// </summary>
public class Participant
{
	#region Constructors

	/// <param name="person">The person (null for an empty place in a list).</param>
	/// <param name="code">How the person takes part.</param>
	/// <param name="live">Whether the person is a principal of the tag.</param>
	/// <param name="role">The role name.</param>
	/// <param name="label">The role label shown in output (the role when omitted).</param>
	public Participant(Person? person, ParticipantCode code, bool live, string role, string? label = null)
	{
		Person = person;
		Code = code;
		IsPrincipal = live;
		Role = role ?? string.Empty;
		Label = label ?? Role;
	}

	#endregion

	#region Properties

	public Person? Person { get; private set; }

	public ParticipantCode Code { get; set; }

	/// <summary>Whether the person is a principal of the tag (not a witness).</summary>
	public bool IsPrincipal { get; set; }

	/// <summary>Whether this is the primary tag or family of the person (e.g. the primary parents).</summary>
	public bool IsPrimary { get; set; } = true;

	/// <summary>Whether the person is left out of this tag or family.</summary>
	public bool Excluded { get; set; }

	public string Role { get; set; }

	public string Label { get; private set; }

	/// <summary>The participant's own sentence for the tag (e.g. a witness sentence); empty when none.</summary>
	public string Sentence { get; set; } = string.Empty;

	/// <summary>The age given for the participant in the record; empty when none.</summary>
	public string Age { get; set; } = string.Empty;

	/// <summary>The name the person had in this tag; null for the person's primary name.</summary>
	public TagName? Name { get; set; }

	public bool IsParent => (Code & (ParticipantCode.Spouse | ParticipantCode.Father | ParticipantCode.Mother)) != 0;

	public bool IsChild => (Code & ParticipantCode.Child) != 0;

	/// <summary>The label of a father in a family (the role label when not Father).</summary>
	public string LabelFather { get; set; } = string.Empty;

	public string LabelMother { get; set; } = string.Empty;

	#endregion

	#region Methods

	/// <summary>
	/// Gets the code for a parent by the person's sex: Father, Mother or Spouse.
	/// </summary>
	public static ParticipantCode CodeByGenderForParent(Person? person)
	{
		return (person?.Gender) switch
		{
			'M' => ParticipantCode.Spouse | ParticipantCode.Father,
			'F' => ParticipantCode.Spouse | ParticipantCode.Mother,
			_ => ParticipantCode.Spouse,
		};
	}

	public ParticipantCode CodeByGenderForParent() => CodeByGenderForParent(Person);

	/// <summary>
	/// Gets the code for a child by the person's sex: Son, Daughter or Child.
	/// </summary>
	public ParticipantCode CodeByGenderForChild()
	{
		return (Person?.Gender) switch
		{
			'M' => ParticipantCode.Son,
			'F' => ParticipantCode.Daughter,
			_ => ParticipantCode.Child,
		};
	}

	public Participant Clone(ParticipantCode code)
	{
		var clone = (Participant)MemberwiseClone();
		clone.Code = code;
		return clone;
	}

	/// <summary>
	/// Sets the label from the role of the tag type (the role name when the type has no such role).
	/// </summary>
	public void SetLabel(Tag tag)
	{
		if (tag?.TagType != null && tag.TagType.Roles.TryGetValue(Role, out Role role) && !string.IsNullOrEmpty(role.Label))
		{
			Label = role.Label;
		}
		else
		{
			Label = Role;
		}
	}

	public void SetLabel(string label) => Label = label ?? string.Empty;

	/// <summary>
	/// Gets whether the given family parent is this child's primary father or mother.
	/// </summary>
	public bool IsPrimaryParent(Participant parent)
	{
		return Person != null && parent?.Person != null && (Person.Father == parent.Person || Person.Mother == parent.Person);
	}

	/// <summary>
	/// Gets the label of this family parent for the given child: the child's father or mother label by the parent's sex.
	/// </summary>
	public string GetParentLabel(Participant child)
	{
		return (Person?.Gender) switch
		{
			'M' => child.LabelFather,
			'F' => child.LabelMother,
			_ => string.Empty,
		};
	}

	/// <summary>
	/// Puts another person in this place (the rest stays).
	/// </summary>
	public void Update(Person? person) => Person = person;

	public override string ToString() => Role + ": " + Person;

	#endregion
}
