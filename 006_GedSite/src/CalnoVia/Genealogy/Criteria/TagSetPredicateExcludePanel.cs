namespace CalnoVia.Genealogy.Criteria;

/// <summary>For a panel tag set: leaves out the tags that an earlier panel set took.</summary>
public sealed class TagSetPredicateExcludePanel : ITagSetPredicate
{
	private readonly bool _enabled;

	public TagSetPredicateExcludePanel(bool enabled)
	{
		_enabled = enabled;
	}

	public bool Evaluate(Participant participant, TagSetTag tag) => !_enabled || !tag.ExcludeFromPanelSets;
}
