/*
 * An immutable pedigree entry: the person, generation and Ahnentafel number, the child it was
 * reached through, and that child's other parent.
 */
namespace CalnoVia.Genealogy;

/// <summary>
/// A person in a pedigree (see <see cref="AncestorNodes"/>).
/// </summary>
public class AncestorNode : IAncestorNode
{
	public AncestorNode(Person person, int generation, long ahnentafel, IAncestorNode? child, Person? partner)
	{
		Person = person;
		Generation = generation;
		Ahnentafel = ahnentafel;
		Child = child;
		Partner = partner;
	}

	public Person Person { get; }

	public int Generation { get; }

	public long Ahnentafel { get; }

	public Person? Partner { get; }

	public IAncestorNode? Child { get; }

	/// <summary>
	/// For example, a father gives "2 " and then the person's text.
	/// </summary>
	public override string ToString() => Ahnentafel + " " + Person;
}
