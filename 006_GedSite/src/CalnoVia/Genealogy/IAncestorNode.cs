namespace CalnoVia.Genealogy;

/// <summary>
/// A person in a pedigree: generation 0 is the starting person (Ahnentafel number 1); a person
/// numbered n has the father 2n and the mother 2n+1.
/// </summary>
public interface IAncestorNode : ILineageNode
{
	Person Person { get; }

	int Generation { get; }

	long Ahnentafel { get; }

	/// <summary>The other parent of the child this ancestor is a parent of (null for the starting person or when unknown).</summary>
	Person? Partner { get; }

	/// <summary>The child through whom this person is an ancestor (null for the starting person).</summary>
	IAncestorNode? Child { get; }
}
