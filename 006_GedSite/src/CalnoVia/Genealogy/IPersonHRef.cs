/*
 * Declares the members that build link paths for people's entries by person ID, and the links
 * between numbered pages.
 */
namespace CalnoVia.Genealogy;

/// <summary>
/// Makes the links to people's entries.
/// </summary>
public interface IPersonHRef
{
	string GetFullHRef(int id);

	string GetGroupPathByPersonID(int id);

	string GetHRef(int id);

	string GetHRef(PersonGroupAndPage currentPersonLocation, int id);

	string GetLinkOrName(int id, string name);

	string GetPageHRef(int currentPageNumber, int targetPageNumber);

	string GetPagePathByPersonID(int id);
}
