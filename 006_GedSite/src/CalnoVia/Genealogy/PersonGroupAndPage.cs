namespace CalnoVia.Genealogy;

/// <summary>
/// Where a person's entry is: the group (folder) and the page in it.
/// </summary>
public readonly struct PersonGroupAndPage
{
	public static readonly PersonGroupAndPage NoPersonGroupAndPage = new PersonGroupAndPage(-1, -1);

	public PersonGroupAndPage(int group, int page)
	{
		Group = group;
		Page = page;
	}

	public int Group { get; }

	public int Page { get; }
}
