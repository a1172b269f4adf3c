namespace CalnoVia.Genealogy;

/// <summary>
/// A rule deciding whether a tag is kept in a tag set for a participant.
/// </summary>
public interface ITagSetPredicate
{
	bool Evaluate(Participant participant, TagSetTag tag);
}
