namespace CalnoVia.Genealogy;

/// <summary>
/// The kind of an exhibit (multimedia item).
/// </summary>
public enum ExhibitType
{
	Unknown = 0,
	Image,
	Text,
	Document,
	Audio,
	Video,

	/// <summary>An image (the names the web output asks for).</summary>
	Photograph = Image,
	Web = Image,
}
