namespace CalnoVia.Genealogy;

/// <summary>
/// Leaves out the primary name tag of a participant (the name the person is known by).
/// </summary>
public class TagSetPredicatePrimaryName : ITagSetPredicate
{
	public bool Evaluate(Participant participant, TagSetTag tag)
	{
		return !(tag.Tag is TagName tagName && participant?.Person != null && ReferenceEquals(participant.Person.Name, tagName));
	}
}
