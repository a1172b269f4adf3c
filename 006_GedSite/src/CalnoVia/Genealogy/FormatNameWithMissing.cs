using System.Text;

namespace CalnoVia.Genealogy;

/// <summary>
/// Formats a name for an index, surname first, putting the given texts in place of a missing
/// surname or given name.
/// </summary>
public class FormatNameWithMissing : FormatNameSurnameFirst
{
	private readonly string _missingSurname;
	private readonly string _missingGiven;

	public FormatNameWithMissing(string missingSurname, string missingGiven)
	{
		_missingSurname = missingSurname ?? string.Empty;
		_missingGiven = missingGiven ?? string.Empty;
	}

	public override void Format(StringBuilder sb, NamedParts parts)
	{
		string surname = parts["Surname"].Trim();
		string given = GivenNames(parts["Given"], UseMiddleInitials);
		Format(sb, parts, surname.Length > 0 ? surname : _missingSurname, given.Length > 0 ? given : _missingGiven);
	}
}
