namespace CalnoVia.Genealogy;

/// <summary>
/// The group of a person for the person filter: Bio (in the book, details shown), Ancestry (in
/// the book, details limited), Descendancy (left out of the book), Blood (left out, limited).
/// </summary>
public enum PersonFilterGroup
{
	Bio,
	Ancestry,
	Descendancy,
	Blood,
}
