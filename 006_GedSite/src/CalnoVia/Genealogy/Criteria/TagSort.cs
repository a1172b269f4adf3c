namespace CalnoVia.Genealogy.Criteria;

/// <summary>Orders of a tag set: by sort date, by tag group, by tag label, each with the others to break ties.</summary>
public static class TagSort
{
	public static int CompareSortDateAndGroup(Tag a, Tag b)
	{
		int result = CompareSortDate(a, b);
		return result != 0 ? result : CompareGroup(a, b);
	}

	public static int CompareGroupAndSortDate(Tag a, Tag b)
	{
		int result = CompareGroup(a, b);
		return result != 0 ? result : CompareSortDate(a, b);
	}

	public static int CompareLabelAndSortDate(Tag a, Tag b)
	{
		int result = string.Compare(a.TagType?.Label, b.TagType?.Label, StringComparison.CurrentCultureIgnoreCase);
		return result != 0 ? result : CompareSortDate(a, b);
	}

	/// <summary>Puts a person's tags in date order (the order the tag sets take them in); tags of the same date keep their order.</summary>
	public static void SortByDate(List<Tag> tags)
	{
		var sorted = tags.OrderBy(t => t, Comparer<Tag>.Create(CompareSortDateAndGroup)).ToList();
		tags.Clear();
		tags.AddRange(sorted);
	}

	private static int CompareSortDate(Tag a, Tag b) =>
		(a.SortDate ?? GenDate.genDefaultDate).CompareTo(b.SortDate ?? GenDate.genDefaultDate);

	private static int CompareGroup(Tag a, Tag b) =>
		(a.TagType?.Group ?? TagGroup.None).CompareTo(b.TagType?.Group ?? TagGroup.None);
}
