namespace CalnoVia.Genealogy;

/// <summary>
/// The words for one kind of parent relationship (adopted, foster, step…): what the parent and
/// the child are called.
/// </summary>
public class ParentRelationshipSet
{
	public ParentRelationshipSet(string father, string mother, string parent, string son, string daughter)
	{
		Father = father;
		Mother = mother;
		Parent = parent;
		Son = son;
		Daughter = daughter;
	}

	public string Father { get; }

	public string Mother { get; }

	public string Parent { get; }

	public string Son { get; }

	public string Daughter { get; }
}
