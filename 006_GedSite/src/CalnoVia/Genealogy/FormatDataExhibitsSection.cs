namespace CalnoVia.Genealogy;

/// <summary>
/// The section whose exhibits are listed.
/// </summary>
public enum FormatDataExhibitsSection
{
	Person,
	Family,
}
