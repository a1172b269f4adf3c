namespace CalnoVia.Genealogy;

/// <summary>
/// Whether a person is left out of the output. Zero (Default and its synonyms) keeps the person;
/// Yes (Excluded) leaves the person out.
/// </summary>
public enum PersonIncluded
{
	Default = 0,
	NotSpecified = Default,
	None = Default,
	Normal = Default,
	Output = Default,
	Yes = 1,
	Excluded = Yes,
}
