namespace CalnoVia.Genealogy;

/// <summary>
/// The group a tag type belongs to (TMG tag groups, GEDCOM tags mapped onto them).
/// </summary>
public enum TagGroup
{
	None = 0,
	Birth,
	Death,
	Burial,
	MarriageEvent,
	MarriageLicense,
	Divorce,
	Name,
	Address,
	History,
	Relationship,
	Family,
	NamedLifeEvent,
	Event_Individual_Family,
	Other,
}
