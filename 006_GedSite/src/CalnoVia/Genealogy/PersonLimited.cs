namespace CalnoVia.Genealogy;

/// <summary>
/// Whether the details of a person are limited (e.g. a living person). Private hides the person.
/// </summary>
public enum PersonLimited
{
	Default = 0,
	Normal = Default,
	Yes = 1,
	Limited = Yes,
	Private = 2,
}
