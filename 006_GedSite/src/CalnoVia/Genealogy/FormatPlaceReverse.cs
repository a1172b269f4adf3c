using System.Text;

namespace CalnoVia.Genealogy;

/// <summary>
/// Formats a place with its parts in reverse order, largest first ("Country, State, County, City").
/// </summary>
public class FormatPlaceReverse : FormatPlaceStandard
{
	public override void Format(StringBuilder sb, NamedParts parts)
	{
		Append(sb, GetValues(parts).Reverse());
	}
}
