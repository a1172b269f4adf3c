using System.Text;

namespace CalnoVia.Genealogy;

/// <summary>
/// Formats named parts (of a name or a place) into text.
/// </summary>
public interface IPartsFormat
{
	void Format(StringBuilder sb, NamedParts parts);
}
