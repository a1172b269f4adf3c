namespace CalnoVia.Genealogy.Criteria;

/// <summary>For a body tag set: leaves out the tags that an earlier body set took.</summary>
public sealed class TagSetPredicateExcludeBody : ITagSetPredicate
{
	private readonly bool _enabled;

	public TagSetPredicateExcludeBody(bool enabled)
	{
		_enabled = enabled;
	}

	public bool Evaluate(Participant participant, TagSetTag tag) => !_enabled || !tag.ExcludeFromBodySets;
}
