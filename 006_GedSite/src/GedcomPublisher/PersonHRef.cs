/*
 * Builds links to the section for a person on the page that PageAssignments gives them, in the
 * form ../up/ch{page}.xhtml#i{person}. Arguments describing the current location are ignored, so
 * every link has the same shape.
 */
using GedSite;
using CalnoVia.Genealogy;
using CalnoVia.Xml;
using System;

namespace GedcomPublisher
	{
	class PersonHRef : IPersonHRef
		{
		private readonly string _outputFolderPath;
		private readonly PageAssignments _pageAssignments;

		public PersonHRef(OutputContext outputContext, string outputFolderPath, PageAssignments pageAssignments)
			{
			_outputFolderPath = outputFolderPath;
			_pageAssignments = pageAssignments;
			}

		public string GetFullHRef(int id)
			{
			return GetHRefInt(id, true);
			}

		public string GetGroupPathByPersonID(int id)
			{
			throw new NotSupportedException();
			}

		public string GetHRef(int id)
			{
			return GetHRefInt(id, true);
			}
		public string GetHRef(PersonGroupAndPage currentPersonLocation, int id)
			{
			return GetHRefInt(id, true);
			}
		public string GetLinkOrName(int id, string name)
			{
			string hRef = GetHRefInt(id, true);
			if (string.IsNullOrEmpty(hRef))
				return name;
			// An unassigned person yields an empty href, and the name is then returned without a
			// link.
			return string.Format("<a href=\"{0}\">{1}</a>", hRef, name);
			}
		public string GetPageHRef(int currentPageNumber, int targetPageNumber)
			{
			return string.Format("../up/{0}", PageIds.GetFileName((ushort)targetPageNumber));
			}
		public string GetPagePathByPersonID(int id)
			{
			string hRef = GetHRefInt(id, false);
			// Uses the path without the #i anchor, joined to the output folder; an unassigned
			// person gives just that folder.
			return System.IO.Path.Combine(_outputFolderPath, hRef);
			}
		private string GetHRefInt(int id, bool includeTarget)
			{
			ushort pageId = _pageAssignments.GetPageId(id);
			if (pageId == 0)
				return string.Empty;
			if (includeTarget)
				return string.Format("../up/{0}#i{1}", PageIds.GetFileName(pageId), id.ToString());
			return string.Format("../up/{0}", PageIds.GetFileName(pageId));
			}
		}
	}
