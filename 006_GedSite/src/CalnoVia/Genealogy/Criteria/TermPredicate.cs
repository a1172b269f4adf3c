/*
 * Wraps one delegate as a criteria term, checked against the person alone or against the person's
 * tags.
 */
namespace CalnoVia.Genealogy.Criteria;

/// <summary>One condition: on the person alone, or on a tag of the person.</summary>
public sealed class TermPredicate : CriteriaTerm
{
	private readonly Func<Person, bool>? _personCondition;
	private readonly Func<Person, Tag, bool>? _tagCondition;

	public TermPredicate(Func<Person, bool> personCondition)
	{
		_personCondition = personCondition;
	}

	public TermPredicate(Func<Person, Tag, bool> tagCondition)
	{
		_tagCondition = tagCondition;
	}

	public override bool Evaluate(Person person, Tag? tag)
	{
		if (_personCondition != null)
		{
			return _personCondition(person);
		}
		// Without a given tag, the term is met if any of the person's tags meets it, and a person
		// with no tags fails.
		return tag != null ? _tagCondition!(person, tag) : person.Tags.Any(t => _tagCondition!(person, t));
	}
}
