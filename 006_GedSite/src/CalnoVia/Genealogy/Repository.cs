namespace CalnoVia.Genealogy;

/// <summary>
/// A repository (archive, library) holding sources, with its named parts (Name, Address…).
/// </summary>
public class Repository : IHasID
{
	public Repository(int id)
	{
		ID = id;
	}

	public int ID { get; }

	public NamedParts Parts { get; } = new NamedParts();

	public override string ToString() => Parts["Name"];
}
