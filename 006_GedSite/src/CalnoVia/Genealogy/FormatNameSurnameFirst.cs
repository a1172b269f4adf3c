/*
 * Writes the surname, then a comma and the title, given names and suffix; the protected overload
 * lets subclasses supply their own surname and given text.
 */
using System.Text;

namespace CalnoVia.Genealogy;

/// <summary>
/// Formats a name as "Surname, Title Given Suffix".
/// </summary>
public class FormatNameSurnameFirst : FormatNameStandard
{
	public override void Format(StringBuilder sb, NamedParts parts)
	{
		Format(sb, parts, parts["Surname"], GivenNames(parts["Given"], UseMiddleInitials));
	}

	protected static void Format(StringBuilder sb, NamedParts parts, string surname, string given)
	{
		var rest = new StringBuilder();
		Append(rest, parts["Title"]);
		Append(rest, given);
		Append(rest, parts["Suffix"]);
		Append(sb, surname);
		if (rest.Length > 0)
		{
			// The comma is left out when nothing precedes the rest.
			if (sb.Length > 0)
			{
				sb.Append(',');
			}
			Append(sb, rest.ToString());
		}
	}
}
