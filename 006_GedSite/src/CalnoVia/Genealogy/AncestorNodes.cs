using System.Collections;

namespace CalnoVia.Genealogy;

/// <summary>
/// The ancestors of a person, generation by generation, each numbered by Ahnentafel (father 2n,
/// mother 2n+1). An ancestor reached along more than one line is kept once, at the first (lowest) number.
/// </summary>
public class AncestorNodes : IEnumerable<IAncestorNode>
{
	private readonly List<IAncestorNode> _nodes = new List<IAncestorNode>();
	private readonly Dictionary<Person, IAncestorNode> _byPerson = new Dictionary<Person, IAncestorNode>();

	/// <summary>The last generation added (the starting person is generation 0).</summary>
	public int MaxGeneration { get; set; } = int.MaxValue;

	public int Count => _nodes.Count;

	public void AddAncestors(Person? person)
	{
		_nodes.Clear();
		_byPerson.Clear();
		if (person == null)
		{
			return;
		}
		var generation = new List<AncestorNode> { new AncestorNode(person, 0, 1, null, null) };
		while (generation.Count > 0)
		{
			var next = new List<AncestorNode>();
			foreach (var node in generation)
			{
				if (_byPerson.ContainsKey(node.Person))
				{
					continue;
				}
				_byPerson.Add(node.Person, node);
				_nodes.Add(node);
				if (node.Generation >= MaxGeneration)
				{
					continue;
				}
				Person? father = node.Person.Father;
				Person? mother = node.Person.Mother;
				if (father != null)
				{
					next.Add(new AncestorNode(father, node.Generation + 1, node.Ahnentafel * 2, node, mother));
				}
				if (mother != null)
				{
					next.Add(new AncestorNode(mother, node.Generation + 1, node.Ahnentafel * 2 + 1, node, father));
				}
			}
			generation = next;
		}
	}

	public IAncestorNode? GetNode(Person person) => person != null && _byPerson.TryGetValue(person, out var node) ? node : null;

	/// <summary>
	/// Gets the line from an ancestor down to the starting person: the ancestor first, then the
	/// child through whom each is an ancestor. Null when the person is not an ancestor.
	/// </summary>
	public List<IAncestorNode>? GetLine(Person person)
	{
		var node = GetNode(person);
		if (node == null)
		{
			return null;
		}
		var line = new List<IAncestorNode>();
		for (; node != null; node = node.Child)
		{
			line.Add(node);
		}
		return line;
	}

	public IEnumerator<IAncestorNode> GetEnumerator() => _nodes.GetEnumerator();

	IEnumerator IEnumerable.GetEnumerator() => _nodes.GetEnumerator();
}
