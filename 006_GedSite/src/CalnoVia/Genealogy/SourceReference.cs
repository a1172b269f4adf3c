namespace CalnoVia.Genealogy;

/// <summary>
/// A source that the output refers to (and so gets a page).
/// </summary>
public class SourceReference
{
	public SourceReference(int id)
	{
		ID = id;
	}

	public int ID { get; }
}
