using System.Text;
using CalnoVia.Utility;

namespace CalnoVia.Genealogy;

/// <summary>
/// A name tag of a person: the name's parts (Title, Given, Surname, Suffix, Nickname…).
/// </summary>
public class TagName : Tag
{
	public TagName(GenTagType? tagType)
		: base(tagType)
	{
	}

	/// <summary>The person whose name this is.</summary>
	public Person? Person { get; set; }

	public NamedParts Parts { get; } = new NamedParts();

	/// <summary>Formats the name in the standard way ("Title Given Surname Suffix").</summary>
	public string Format() => Format(null);

	/// <summary>
	/// Formats the name with the formatter (standard when null). A birth name leaves out the title.
	/// </summary>
	public string Format(IPartsFormat? format, PartsFormatType formatType = PartsFormatType.Normal)
	{
		var sb = new StringBuilder();
		var parts = Parts;
		if (formatType == PartsFormatType.BirthName && parts["Title"].Length > 0)
		{
			parts = new NamedParts();
			foreach (var part in Parts)
			{
				if (!part.Key.Equals("Title", StringComparison.OrdinalIgnoreCase))
				{
					parts[part.Key] = part.Value;
				}
			}
		}
		(format ?? new FormatNameStandard()).Format(sb, parts);
		return sb.ToString();
	}

	/// <summary>Formats the full name ([N], the name variable).</summary>
	public string FormatN() => Format(null);

	/// <summary>
	/// Gets the character a surname is indexed under: its first letter in upper case, or the
	/// given character for a missing surname.
	/// </summary>
	public static char SurnameIndexCharacter(string surname, char missingSurnameCharacter)
	{
		foreach (char c in surname ?? string.Empty)
		{
			if (char.IsLetterOrDigit(c))
			{
				return char.ToUpper(c);
			}
		}
		return missingSurnameCharacter;
	}

	public override bool Equals(object obj)
	{
		if (obj is not TagName other)
		{
			return false;
		}
		if (ReferenceEquals(this, other))
		{
			return true;
		}
		return Parts.Count == other.Parts.Count && Parts.All(p => p.Value == other.Parts[p.Key]);
	}

	public override int GetHashCode() => Parts["Surname"].GetHashCode() ^ Parts["Given"].GetHashCode();

	public override string ToString() => Format();
}
