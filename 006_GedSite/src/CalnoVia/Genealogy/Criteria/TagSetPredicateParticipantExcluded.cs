namespace CalnoVia.Genealogy.Criteria;

/// <summary>Leaves out a tag for a participant marked as excluded from it.</summary>
public sealed class TagSetPredicateParticipantExcluded : ITagSetPredicate
{
	public bool Evaluate(Participant participant, TagSetTag tag) => participant == null || !participant.Excluded;
}
