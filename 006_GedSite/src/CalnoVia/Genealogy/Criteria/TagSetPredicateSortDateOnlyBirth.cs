namespace CalnoVia.Genealogy.Criteria;

/// <summary>When on (tags.omit-sortdate-only-birth), leaves out a birth that has a sort date but no date.</summary>
public sealed class TagSetPredicateSortDateOnlyBirth : ITagSetPredicate
{
	private readonly bool _enabled;

	public TagSetPredicateSortDateOnlyBirth(bool enabled)
	{
		_enabled = enabled;
	}

	public bool Evaluate(Participant participant, TagSetTag tag) =>
		!_enabled || tag.Tag.TagType?.Group != TagGroup.Birth || Filter(participant?.Person, tag.Tag);

	/// <summary>false for a birth with a sort date and no date; true otherwise.</summary>
	public static bool Filter(Person? person, Tag? birth)
	{
		return birth == null || !(birth.Date == null || birth.Date.IsEmpty) || birth.SortDate == null || birth.SortDate.IsEmpty;
	}
}
