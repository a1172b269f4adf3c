namespace CalnoVia.Genealogy;

/// <summary>
/// A person in a descendant tree (see <see cref="Descendants"/>).
/// </summary>
public class DescendantNode : IDescendantNode
{
	public DescendantNode(Person person, int generation, IDescendantNode? parent, int childIndex)
	{
		Person = person;
		Generation = generation;
		Parent = parent;
		ChildIndex = childIndex;
	}

	public Person Person { get; }

	public int Generation { get; }

	public IDescendantNode? Parent { get; }

	public int ChildIndex { get; }

	public override string ToString() => Generation + "." + ChildIndex + " " + Person;
}
