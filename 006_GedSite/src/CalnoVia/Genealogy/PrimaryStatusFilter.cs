namespace CalnoVia.Genealogy;

/// <summary>
/// Which exhibits, by their primary flag, a list takes.
/// </summary>
public enum PrimaryStatusFilter
{
	None = 0,
	All = None,
	PrimaryOnly = 1,
	Primary = PrimaryOnly,
	NonPrimaryOnly = 2,
	NonPrimary = NonPrimaryOnly,
}
