namespace CalnoVia.Genealogy;

/// <summary>
/// The sentence template of a role, e.g. "[P] was born <[D]> <[L]>".
/// </summary>
public class RoleTemplate : IRoleTemplate
{
	/// <summary>Marks a family section note heading in a template.</summary>
	public const string kFsnHeadingCode = "##FSN-HEADING##";

	/// <summary>Marks a family section note in a template.</summary>
	public const string kFsnNoteCode = "##FSN-NOTE##";

	public RoleTemplate(string template)
	{
		Template = template ?? string.Empty;
	}

	public string Template { get; }

	public override string ToString() => Template;
}
