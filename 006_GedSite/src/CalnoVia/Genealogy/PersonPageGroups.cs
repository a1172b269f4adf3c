namespace CalnoVia.Genealogy;

/// <summary>
/// How people's entries are grouped on pages: so many people a page.
/// </summary>
public class PersonPageGroups
{
	public PersonPageGroups(int peoplePerPage)
	{
		PeoplePerPage = peoplePerPage > 0 ? peoplePerPage : 1;
	}

	public int PeoplePerPage { get; }

	/// <summary>Gets the page (from 0) of the entry at the index (from 0).</summary>
	public int GetPage(int index) => index / PeoplePerPage;
}
