namespace GedSite;

/// <summary>
/// How the items of a list are separated.
/// </summary>
public enum FormatDataListType
{
	CommaSeparated,
	SemicolonSeparated,
	RowSeparated,
}
