using CalnoVia.VariableFormatter;

namespace CalnoVia.Genealogy;

/// <summary>
/// Finds how a subject is related to each chosen target person and gives the sentence for it.
/// Blood relationships run through the nearest common ancestor (by parents in families); when
/// there is none, optionally through the subject's partners, then through the target's partners;
/// else the <see cref="NoRelationship"/> sentence, if any.
/// </summary>
public class RelationshipText
{
	private readonly Parser _parser;
	private readonly List<Person> _targets = new List<Person>();
	private readonly Dictionary<Person, Dictionary<Person, int>> _ancestorsOfTargets = new Dictionary<Person, Dictionary<Person, int>>();

	/// <param name="parser">parses the relationship sentences</param>
	/// <param name="people">the people the relationships are found among (reached through their families)</param>
	public RelationshipText(Parser parser, RecordList<Person> people)
	{
		_parser = parser;
	}

	public RelationshipTemplates RelationshipTemplates { get; set; } = null!;

	public bool FindViaSubjectSpouse { get; set; }

	public bool FindViaTargetSpouse { get; set; }

	/// <summary>Which partners may be named; null for all.</summary>
	public Predicate<Person>? SpouseFilter { get; set; }

	/// <summary>Whether a target is left out when it is the subject.</summary>
	public bool OmitSamePerson { get; set; }

	public RelationshipTemplate? NoRelationship { get; set; }

	public void AddTarget(Person target)
	{
		_targets.Add(target);
	}

	/// <summary>The relationships of the subject to the targets, in the targets' order.</summary>
	public IList<RelationshipTargetAndTemplate> GetTemplates(Person subject)
	{
		var found = new List<RelationshipTargetAndTemplate>();
		Dictionary<Person, int> subjectAncestors = GetAncestors(subject);
		foreach (Person target in _targets)
		{
			if (OmitSamePerson && target == subject)
			{
				continue;
			}
			bool related = AddRelationship(found, subject, subjectAncestors, target, null, null);
			if (!related && FindViaSubjectSpouse)
			{
				foreach (Person partner in GetPartners(subject))
				{
					if (partner == target)
					{
						found.Add(new RelationshipTargetAndTemplate(target, new List<IEmitter>(), partner, null));
						related = true;
					}
					else
					{
						related |= AddRelationship(found, partner, GetAncestors(partner), target, partner, null);
					}
				}
			}
			if (!related && FindViaTargetSpouse)
			{
				foreach (Person partner in GetPartners(target))
				{
					if (!(OmitSamePerson && partner == subject))
					{
						related |= AddRelationship(found, subject, subjectAncestors, partner, null, target);
					}
				}
			}
			if (!related && NoRelationship != null)
			{
				found.Add(new RelationshipTargetAndTemplate(target, NoRelationship.GetItems(_parser, subject.Gender), null, null));
			}
		}
		return found;
	}

	/// <summary>
	/// Adds the sentence of how a person is related to a target, when they have a common
	/// ancestor; true when they have.
	/// </summary>
	private bool AddRelationship(List<RelationshipTargetAndTemplate> found, Person person, Dictionary<Person, int> personAncestors, Person target, Person? subjectsPartner, Person? targetsPartner)
	{
		if (!_ancestorsOfTargets.TryGetValue(target, out Dictionary<Person, int>? targetAncestors))
		{
			targetAncestors = GetAncestors(target);
			_ancestorsOfTargets[target] = targetAncestors;
		}

		int best = int.MaxValue;
		int up = 0;
		int down = 0;
		foreach (KeyValuePair<Person, int> ancestor in personAncestors)
		{
			if (targetAncestors.TryGetValue(ancestor.Key, out int targetGenerations) && ancestor.Value + targetGenerations < best)
			{
				best = ancestor.Value + targetGenerations;
				up = ancestor.Value;
				down = targetGenerations;
			}
		}
		if (best == int.MaxValue)
		{
			return false;
		}

		RelationshipTemplate? template = RelationshipTemplates.GetTemplate(up, down);
		if (template != null)
		{
			found.Add(new RelationshipTargetAndTemplate(target, template.GetItems(_parser, person.Gender), subjectsPartner, targetsPartner));
		}
		return true;
	}

	/// <summary>The person (0) and the person's ancestors, each with the fewest generations up to them.</summary>
	private static Dictionary<Person, int> GetAncestors(Person person)
	{
		var ancestors = new Dictionary<Person, int> { [person] = 0 };
		var queue = new Queue<Person>();
		queue.Enqueue(person);
		while (queue.Count > 0)
		{
			Person child = queue.Dequeue();
			foreach (Family family in child.GetFamiliesWhereChild())
			{
				foreach (Participant participant in family.Participants)
				{
					if (participant.IsParent && participant.Person != null && !ancestors.ContainsKey(participant.Person))
					{
						ancestors[participant.Person] = ancestors[child] + 1;
						queue.Enqueue(participant.Person);
					}
				}
			}
		}
		return ancestors;
	}

	private IEnumerable<Person> GetPartners(Person person)
	{
		var partners = new List<Person>();
		foreach (Family family in person.GetFamiliesWhereParent())
		{
			foreach (Participant participant in family.Participants)
			{
				if (participant.IsParent && participant.Person != null && participant.Person != person
					&& !partners.Contains(participant.Person) && (SpouseFilter == null || SpouseFilter(participant.Person)))
				{
					partners.Add(participant.Person);
				}
			}
		}
		return partners;
	}
}
