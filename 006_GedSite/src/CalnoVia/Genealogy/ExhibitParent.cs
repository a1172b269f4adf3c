namespace CalnoVia.Genealogy;

/// <summary>
/// The kind of record an exhibit is attached to. The values run from zero without gaps: the
/// exhibit options are kept in an array indexed by them.
/// </summary>
public enum ExhibitParent
{
	Unknown = 0,
	Person,
	PersonPrimary,
	Family,
	Parentship,
	Tag,
	Citation,
	Source,
	Place,
	Section,
	Indexes,
}
