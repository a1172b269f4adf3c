namespace CalnoVia.Genealogy;

/// <summary>
/// A person in a descendant tree: the progenitor is generation 0 and has no parent node.
/// </summary>
public interface IDescendantNode : ILineageNode
{
	Person Person { get; }

	int Generation { get; }

	/// <summary>The node of the parent the person descends through (null for the progenitor).</summary>
	IDescendantNode? Parent { get; }

	/// <summary>The place (from 0) of the person among the parent's children ordered by birth.</summary>
	int ChildIndex { get; }
}
