using System.Text;

namespace CalnoVia.Genealogy;

/// <summary>
/// Formats a place as its parts in order, comma separated ("Detail, City, County, State, Country").
/// </summary>
public class FormatPlaceStandard : IPartsFormat
{
	/// <summary>The parts left out when the detail is not wanted.</summary>
	public static readonly string[] DetailParts = { "Addressee", "Detail" };

	public FormatPlaceStandard()
		: this(false)
	{
	}

	/// <param name="noDetail">Whether the detail parts (addressee, detail) are left out.</param>
	public FormatPlaceStandard(bool noDetail)
	{
		NoDetail = noDetail;
	}

	public bool NoDetail { get; }

	public string Delimiter { get; set; } = ", ";

	public virtual void Format(StringBuilder sb, NamedParts parts)
	{
		Append(sb, GetValues(parts));
	}

	protected IEnumerable<string> GetValues(NamedParts parts)
	{
		foreach (var name in parts.Names)
		{
			if (name.StartsWith("@", StringComparison.Ordinal) || name.Equals("Note", StringComparison.OrdinalIgnoreCase)
				|| (NoDetail && DetailParts.Contains(name, StringComparer.OrdinalIgnoreCase)))
			{
				continue;
			}
			string value = parts[name].Trim();
			if (value.Length > 0)
			{
				yield return value;
			}
		}
	}

	protected void Append(StringBuilder sb, IEnumerable<string> values)
	{
		foreach (var value in values)
		{
			if (sb.Length > 0)
			{
				sb.Append(Delimiter);
			}
			sb.Append(value);
		}
	}
}
