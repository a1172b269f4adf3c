namespace CalnoVia.Genealogy.Criteria;

/// <summary>Leaves out the program's internal tags, those without a tag type.</summary>
public sealed class TagPredicateInternal : ITagSetPredicate
{
	public bool Evaluate(Participant participant, TagSetTag tag) => tag.Tag?.TagType != null;
}
