namespace CalnoVia.Genealogy;

/// <summary>
/// Keeps which named parts (e.g. of a place) a sentence has already used, so that a custom place
/// format leaves them out.
/// </summary>
public interface IUsedParts
{
	bool PartUsed(string partName);

	void MarkPartUsed(string partName, bool used);

	void ResetUsedParts();
}
