namespace CalnoVia.Genealogy;

/// <summary>
/// A tag type (Birth, Marriage, a custom event…) with its group, label and roles.
/// </summary>
public class GenTagType
{
	public GenTagType(string name, TagGroup group, string label)
	{
		Name = name ?? string.Empty;
		Group = group;
		Label = string.IsNullOrEmpty(label) ? Name : label;
		Key = Name;
	}

	/// <summary>The key the tag type is found by (the name unless the loader sets another).</summary>
	public string Key { get; set; }

	public string Name { get; }

	public TagGroup Group { get; set; }

	public string Label { get; set; }

	/// <summary>The GEDCOM tag of the type, e.g. BIRT.</summary>
	public string GedcomTag { get; set; } = string.Empty;

	public Dictionary<string, Role> Roles { get; } = new Dictionary<string, Role>(StringComparer.OrdinalIgnoreCase);

	/// <summary>Adds the role, replacing a role of the same name.</summary>
	public void AddRole(Role role) => Roles[role.Name] = role;

	/// <summary>
	/// Gets the role the participant has; a principal without a role of its own takes the first role. Null when none.
	/// </summary>
	public Role? GetRoleByParticipant(Participant participant)
	{
		if (participant == null)
		{
			return null;
		}
		if (Roles.TryGetValue(participant.Role ?? string.Empty, out Role role))
		{
			return role;
		}
		if (participant.IsPrincipal && string.IsNullOrEmpty(participant.Role) && Roles.Count > 0)
		{
			return Roles.Values.First();
		}
		return null;
	}

	public override string ToString() => Name;
}
