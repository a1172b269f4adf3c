/*
 * Maps person ids to 16-bit page ids in an array sized by the highest person id, where 0 means no
 * page yet. PageIds hands out ids from 1 upward so that 0 is never issued, and names pages
 * ch{id}.xhtml. SetPageId keeps the first assignment; UpdatePageId overwrites it.
 */
using CalnoVia.Genealogy;
using static CalnoVia.Genealogy.Database;
using CalnoVia.Text;

namespace GedcomPublisher
	{
	class PageAssignments
		{
		private readonly ushort[] people;

		public PageAssignments()
			{
			people = new ushort[People.HighestID + 1];
			}
		public ushort GetPageId(int personId)
			{
			return people[personId];
			}

		public bool PageAssigned(int personId)
			{
			return people[personId] != 0;
			}
		public int SetPageId(int personId, int pageId)
			{
			if (people[personId] == 0)
				people[personId] = (ushort)pageId;
			return people[personId];
			}

		public int UpdatePageId(int personId, int pageId)
			{
			people[personId] = (ushort)pageId;
			return people[personId];
			}
		}
	class PageIds
		{
		private ushort nextPageId;

		public PageIds()
			{
			nextPageId = 1;
			}
		public ushort GetNewPageId()
			{
			return nextPageId++;
			}
		public static string GetFileName(int pageId)
			{
			return @"ch" + pageId.ToString() + @".xhtml";
			}
		}
	}
