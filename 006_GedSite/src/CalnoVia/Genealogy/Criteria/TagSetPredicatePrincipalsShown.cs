namespace CalnoVia.Genealogy.Criteria;

/// <summary>Keeps a tag for a principal; for a witness, only when one of the tag's principals may be shown.</summary>
public sealed class TagSetPredicatePrincipalsShown : ITagSetPredicate
{
	private readonly PersonFilter _personFilter;

	public TagSetPredicatePrincipalsShown(PersonFilter personFilter)
	{
		_personFilter = personFilter;
	}

	public bool Evaluate(Participant participant, TagSetTag tag)
	{
		if (participant == null || participant.IsPrincipal)
		{
			return true;
		}
		return tag.Tag.Participants.Any(p => p.IsPrincipal && _personFilter.ShowPersonByArea(p.Person, PersonFilterArea.People));
	}
}
