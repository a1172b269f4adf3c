using System.Text;

namespace CalnoVia.Genealogy;

/// <summary>
/// Formats a name as "Title Given Surname Suffix".
/// </summary>
public class FormatNameStandard : INameFormat
{
	public bool UseMiddleInitials { get; set; }

	public virtual void Format(StringBuilder sb, NamedParts parts)
	{
		Append(sb, parts["Title"]);
		Append(sb, GivenNames(parts["Given"], UseMiddleInitials));
		Append(sb, parts["Surname"]);
		Append(sb, parts["Suffix"]);
	}

	/// <summary>
	/// Formats the full name with a given-name part: a nickname goes in quotes after the given
	/// names; another part (e.g. NameUsed) takes the place of the given names. Without the part, the standard name.
	/// </summary>
	public void FormatWithGivenPart(StringBuilder sb, NamedParts parts, string partName)
	{
		string part = parts[partName];
		string given = GivenNames(parts["Given"], UseMiddleInitials);
		if (part.Length > 0)
		{
			given = partName.Equals("Nickname", StringComparison.OrdinalIgnoreCase) ? (given + " \"" + part + "\"").Trim() : part;
		}
		Append(sb, parts["Title"]);
		Append(sb, given);
		Append(sb, parts["Surname"]);
		Append(sb, parts["Suffix"]);
	}

	/// <summary>
	/// The given names, the middle ones shortened to initials when asked ("John Paul Lee" to "John P. L.").
	/// </summary>
	public static string GivenNames(string given, bool middleInitials)
	{
		given = given?.Trim() ?? string.Empty;
		if (!middleInitials)
		{
			return given;
		}
		var names = given.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 1; i < names.Length; i++)
		{
			names[i] = names[i].Substring(0, 1) + ".";
		}
		return string.Join(" ", names);
	}

	protected static void Append(StringBuilder sb, string text, string separator = " ")
	{
		text = text?.Trim() ?? string.Empty;
		if (text.Length == 0)
		{
			return;
		}
		if (sb.Length > 0 && !char.IsWhiteSpace(sb[sb.Length - 1]))
		{
			sb.Append(separator);
		}
		sb.Append(text);
	}
}
