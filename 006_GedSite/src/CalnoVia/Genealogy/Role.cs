namespace CalnoVia.Genealogy;

/// <summary>
/// A role in a tag type (Principal, Witness, Father…), with its label and its sentence templates
/// for a male, a female and any participant.
/// </summary>
public class Role
{
	private static readonly RoleTemplate EmptyTemplate = new RoleTemplate(string.Empty);

	public Role(string name)
		: this(name, name)
	{
	}

	public Role(string name, string label)
	{
		Name = name ?? string.Empty;
		Label = label ?? Name;
	}

	/// <summary>Makes a role with a label and no sentences.</summary>
	public static Role NoTemplateRole(string name, string? label = null) => new Role(name, label ?? name);

	public string Name { get; private set; }

	public string Label { get; set; }

	public RoleTemplate? AllTemplate { get; set; }

	public RoleTemplate? MaleTemplate { get; set; }

	public RoleTemplate? FemaleTemplate { get; set; }

	/// <summary>Whether the sentences come from the data file, a GEDCOM file or a TMG project (parsed with its own sentence parser).</summary>
	public bool IsFromGedcom { get; set; }

	public void SetName(string name) => Name = name ?? string.Empty;

	/// <summary>
	/// Gets the sentence for the sex ('M', 'F', other), falling back to the sentence for anyone.
	/// </summary>
	public IRoleTemplate GetSentenceByGender(char gender)
	{
		RoleTemplate? template = gender switch
		{
			'M' => MaleTemplate,
			'F' => FemaleTemplate,
			_ => null,
		};
		if (template == null || template.Template.Length == 0)
		{
			template = AllTemplate;
		}
		return template ?? EmptyTemplate;
	}

	public override string ToString() => Name;
}
