namespace CalnoVia.Genealogy;

/// <summary>A person's place in a line of ancestors or descendants: an <see cref="IAncestorNode"/> or an <see cref="IDescendantNode"/>.</summary>
public interface ILineageNode
{
}
