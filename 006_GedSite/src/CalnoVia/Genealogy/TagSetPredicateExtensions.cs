namespace CalnoVia.Genealogy;

public static class TagSetPredicateExtensions
{
	public static void AddFilter(this List<ITagSetPredicate> filters, ITagSetPredicate filter) => filters.Add(filter);

	/// <summary>Gets whether every rule keeps the tag (the rules are asked in order, each one marking the tag as it needs).</summary>
	public static bool Evaluate(this List<ITagSetPredicate> filters, Participant participant, TagSetTag tag)
	{
		foreach (var filter in filters)
		{
			if (!filter.Evaluate(participant, tag))
			{
				return false;
			}
		}
		return true;
	}
}
