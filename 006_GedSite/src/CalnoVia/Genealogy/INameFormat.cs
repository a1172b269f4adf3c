namespace CalnoVia.Genealogy;

/// <summary>
/// Formats the parts of a person's name.
/// </summary>
public interface INameFormat : IPartsFormat
{
	/// <summary>Whether middle given names are shortened to initials.</summary>
	bool UseMiddleInitials { get; set; }
}
