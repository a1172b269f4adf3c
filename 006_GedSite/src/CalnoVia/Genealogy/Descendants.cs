using System.Collections;

namespace CalnoVia.Genealogy;

/// <summary>
/// The descendants of a progenitor, generation by generation; each parent's children come in
/// order of birth. A descendant reached along more than one line is kept once, at the first place.
/// </summary>
public class Descendants : IEnumerable<IDescendantNode>
{
	private readonly Person? _progenitor;
	private readonly int _maxGeneration;
	private readonly List<IDescendantNode> _nodes = new List<IDescendantNode>();
	private readonly Dictionary<Person, IDescendantNode> _byPerson = new Dictionary<Person, IDescendantNode>();

	public Descendants(Person? progenitor)
		: this(progenitor, int.MaxValue)
	{
	}

	/// <param name="progenitor">The person the descendants are of.</param>
	/// <param name="maxGeneration">The last generation added (the progenitor is generation 0).</param>
	public Descendants(Person? progenitor, int maxGeneration)
	{
		_progenitor = progenitor;
		_maxGeneration = maxGeneration;
	}

	public int Count => _nodes.Count;

	public void AddDescendants()
	{
		_nodes.Clear();
		_byPerson.Clear();
		if (_progenitor == null)
		{
			return;
		}
		var generation = new List<IDescendantNode> { new DescendantNode(_progenitor, 0, null, 0) };
		while (generation.Count > 0)
		{
			var next = new List<IDescendantNode>();
			foreach (var node in generation)
			{
				if (_byPerson.ContainsKey(node.Person))
				{
					continue;
				}
				_byPerson.Add(node.Person, node);
				_nodes.Add(node);
				if (node.Generation >= _maxGeneration)
				{
					continue;
				}
				var children = GetChildren(node.Person);
				for (int i = 0; i < children.Count; i++)
				{
					next.Add(new DescendantNode(children[i], node.Generation + 1, node, i));
				}
			}
			generation = next;
		}
	}

	/// <summary>Gets the children of the person from the families in which the person is a parent, ordered by birth.</summary>
	public static List<Person> GetChildren(Person person)
	{
		var children = new Participants();
		foreach (var family in person.GetFamiliesWhereParent())
		{
			foreach (var participant in family.Participants)
			{
				if (participant.IsChild && participant.Person != null && children.Get(participant.Person) == null)
				{
					children.Add(participant);
				}
			}
		}
		children.SortByBirth();
		return children.Select(c => c.Person!).ToList();
	}

	public IDescendantNode? GetNode(Person person) => person != null && _byPerson.TryGetValue(person, out var node) ? node : null;

	/// <summary>
	/// Gets the line from a descendant up to the progenitor: the descendant first, then each
	/// parent. Null when the person is not a descendant.
	/// </summary>
	public List<IDescendantNode>? GetLine(Person person)
	{
		var node = GetNode(person);
		if (node == null)
		{
			return null;
		}
		var line = new List<IDescendantNode>();
		for (; node != null; node = node.Parent)
		{
			line.Add(node);
		}
		return line;
	}

	public IEnumerator<IDescendantNode> GetEnumerator() => _nodes.GetEnumerator();

	IEnumerator IEnumerable.GetEnumerator() => _nodes.GetEnumerator();
}
