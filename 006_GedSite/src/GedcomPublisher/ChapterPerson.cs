/*
 * Places one configured person into a chapter as a single-member item and later renders that
 * person. Chapters calls AddPeople once for each selection priority, but only the Person priority
 * claims anyone. A claim records the item's page in the shared page assignments, so no other item
 * can take that person. AssignSequenceNumbers then stamps a running number on the person, and
 * RenderPeople draws them once, after which PersonPageId reports -1.
 */
using System.Xml;
using GedSite;
using CalnoVia.Html;
using CalnoVia.Utility;
using CalnoVia.Genealogy;
using CalnoVia.Properties;

namespace GedcomPublisher
{
	internal class ChapterPerson : UserItem, IChapterMembers
	{
		private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());

		private PageAssignments pageAssignments;
		private string sequenceNumberFormat;
		private int renderIndex;

		public ChapterPerson(OutputContext oc, PropertiesContext pc, XmlElement element, int id) : base(oc, pc, element, id)
		{
			pageAssignments = oc.PageAssignments;
			sequenceNumberFormat = oc.File.GetValueString(@"people.seq-no-format");
			PersonID = oc.PropertiesContext.File.GetValueInt(element, @"item.id", false);
			PageBreak = oc.PropertiesContext.File.GetValueBoolean(element, @"item.page-break", false);
		}

		// emitted by its chapter (Chapter.EmitChapterMembers), never as an item
		public override void EmitContent(Page page, HtmlBuilder html) { }

		public int PersonID { get; }

		public bool PageBreak { get; }

		#region IChapterMembers
	
		public int Count { get; private set; }

		public int AddPeople(MemberSelectionPriority priority)
		{
			if (priority == MemberSelectionPriority.Person)
			{
				log.Info("Adding person #{0} to {1}", PersonID.ToString(), PageId.ToString());
				Person person;
				if (Database.People.TryGetItem(PersonID, out person))
				{
					// The first item to call SetPageId for a person keeps them, so the priority
					// loop in Chapters decides which chapter wins a person configured twice.
					if (pageAssignments.PageAssigned(PersonID))
					{
						log.Error("{0} not added to {1}, person already assigned to another chapter/page", PersonID.ToString(), PageId.ToString());
					}
					else if (!(person.Included != 0))
					{
						pageAssignments.SetPageId(person.ID, PageId);
						// Count becomes 1 only after a successful claim, and both RenderPeople and
						// PersonPageId depend on it.
						this.Count = 1;
						return this.Count;
					}
					else
					{
						log.Error("{0} not added to {1}, person not included", PersonID.ToString(), PageId.ToString());
					}
				}
				else
				{
					log.Error("{0} not added to {1}, unable to load person", PersonID.ToString(), PageId.ToString());
				}
			}
			return 0;
		}

		public void AssignSequenceNumbers()
		{
			Person person = Database.People[PersonID];
			// The counter lives on the shared output context and is pre-incremented, so the
			// numbers run across all chapters in the order Chapters visits their items.
			person.Attributes["SeqNo"] = (++_oc.PersonIndex).ToString(sequenceNumberFormat);
		}

		#endregion IChapterMembers

		public int PersonPageId
		{
			get
			{
				// Once RenderPeople has drawn the person, renderIndex equals Count and the getter
				// returns -1; with Count 0 it returns -1 from the start.
				if (renderIndex < Count)
				{
					return pageAssignments.GetPageId(PersonID);
				}
				return -1;
			}
		}

		public void RenderPeople(Page page, HtmlBuilder html, IRenderPerson renderer, int pageId)
		{
			if (Count == 1)
			{
				renderer.RenderPerson(page, html, Database.People[PersonID], PageBreak);
				renderIndex++;
			}
		}
	}
}
