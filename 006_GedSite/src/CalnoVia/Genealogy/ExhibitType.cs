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
}
