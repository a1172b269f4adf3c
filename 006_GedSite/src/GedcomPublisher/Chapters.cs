/*
 * Builds the ordered list of chapters from the chapters settings and prepares everything they need
 * before output. Construction runs a fixed pipeline: create the enabled chapters, attach their
 * enabled user items, give those items page ids, let member items claim people priority by
 * priority, number the people, then register anchors. Each step relies on the one before it,
 * because people are claimed under item page ids and sequence numbers follow the claims. The
 * finished list can be enumerated, looked up by key or title, and pruned with Remove.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using GedSite;
using CalnoVia.Html;
using CalnoVia.Utility;
using CalnoVia.Text;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using GedSite.ExhibitHandlers;

namespace GedcomPublisher
{
	internal class Chapters : IEnumerable<IChapter>
	{
		private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());

		private readonly List<IChapter> _chapters;
		private readonly OutputContext outputContext;
		private readonly PropertiesContext _pc;
		private readonly UserItemFactory _uiFactory;

		public int Count
		{
			get
			{
				return _chapters.Count;
			}
		}

		public Chapters(OutputContext outputContext)
		{
			this.outputContext = outputContext;
			_pc = outputContext.PropertiesContext;
			_uiFactory = UserItemFactory.GetFactory();
			// Anchors are added only after the whole pipeline has run, so they see the final
			// chapter list.
			_chapters = GetChapters();
			AddAnchors(_chapters);
		}
		
		private List<IChapter> GetChapters()
		{
			List<IChapter> chapters = PrepareUserChapters ();
			AddItemsToChapters (chapters);
			AssignPageIdToItems (chapters);
			AssignPeopleToChapters (chapters);
			return chapters;
		}

		private List<IChapter> PrepareUserChapters()
		{
			Dictionary<string, IChapter> oneOnlyChapters = new Dictionary<string, IChapter> ();
			int chapterNumber = 0;
			List<IChapter> chapters = new List<IChapter> ();
			foreach (XmlElement element in _pc.ParentElement.SelectNodes("p[@k='chapters.chapters']/p[starts-with(@k, 'item-chapter')]"))
			{
				if (_pc.File.GetEnabled (element)) {
					IChapter chapter = GetChapterInstance(element);
					// Rejected duplicates are dropped before numbering, so they don't use up a
					// chapter number.
					if (AllowChapter(chapter, oneOnlyChapters))
					{
						if (chapter.AssignChapterNumber)
						{
							// Numbers follow document order among numbering chapters; for example,
							// user chapters A and B around a cover that takes no number get 1 and
							// 2.
							chapter.ChapterNumber = ++chapterNumber;
						}

						if (chapter is ChapterCover)
						{
							// Cover needs to be first in the list, always
							chapters.Insert (0, chapter);
						}
						else
						{
							chapters.Add (chapter);
						}
					}
				}
			}


			IChapter surnameIndex = GetChapter(chapters, "item-chapter-surname-index");
			IChapter nameIndex = GetChapter(chapters, "item-chapter-name-index");
			if ((nameIndex == null) || (surnameIndex == null))
			{
				// You have to have both, or neither
				if (surnameIndex != null)
				{
					chapters.Remove(surnameIndex);
				}
				if (nameIndex != null)
				{
					chapters.Remove(nameIndex);
				}
			}

			return chapters;
		}

		public static List<IPropertySourceListItem> GetChapterListSource(PropertiesContext pc)
		{
			List<IPropertySourceListItem> chapterList = new List<IPropertySourceListItem> ();
			foreach (XmlElement element in pc.ParentElement.SelectNodes("p[@k='chapters.chapters']/p[starts-with(@k, 'item-chapter')]"))
			{
				// Only plain user chapters are offered, and each chapter's title serves as both
				// the display name and the value of its list entry.
				if (element.GetAttribute ("k").Equals ("item-chapter"))
				{
					string name = pc.File.GetValueString (element,"item.title");
					chapterList.Add (new PropertySourceListItem(name, name));
				}
			}
			return chapterList;
		}

		private void AddItemsToChapters(List<IChapter> chapters)
		{
			foreach (IChapter chapter in chapters)
			{
				var unknown = chapter as Chapter;
				if (unknown != null)
				{
					// Only the enabled entries under the chapter's user-items list become
					// children, and they are built by the same factory used for user chapters.
					foreach (XmlElement element in unknown.ValueElement.SelectNodes("p[@k='item-chapter.user-items']/p"))
					{
						if (_pc.File.GetEnabled(element))
						{
							UserItem child = GetChildItem(element);
							unknown.AddItem(child);
						}
					}
				}
			}
		}

		private UserItem GetChildItem(XmlElement childElement)
		{
			return _uiFactory.Create(outputContext, _pc, childElement);
		}

		private static void AssignPageIdToItems(List<IChapter> chapters)
		{
			foreach (IChapter chapter in chapters)
			{
				var unknown = chapter as Chapter;
				if (unknown != null)
				{
					// This must run before people are assigned, because AddPeople records each
					// person against the item's page id.
					unknown.AssignPageIdToItems();
				}
			}
		}

		private static void AssignPeopleToChapters(List<IChapter> chapters)
		{
			int added = 0;

			// Every member item in every chapter gets its turn at one priority before any item
			// sees the next, so priorities that come earlier in GetEnumValues order claim people
			// first across the whole book.
			foreach (MemberSelectionPriority priority in (MemberSelectionPriority[])typeof(MemberSelectionPriority).GetEnumValues())
			{
				foreach (IChapter chapter in chapters)
				{
					var unknown = chapter as Chapter;
					if (unknown != null)
					{
						foreach (UserItem userItem in unknown.UserItems)
						{
							var member = userItem as IChapterMembers;
							if (member != null)
							{
								// Each call returns how many people it claimed, and the total
								// feeds the log line below.
								added += member.AddPeople(priority);
							}
						}
					}
				}
			}
			
			log.Info("Added {0} people to book", added.ToString());
			
			// Sequence numbers are assigned in a second pass, only after every claim is settled,
			// in chapter order and then item order.
			foreach (IChapter chapter in chapters)
			{
				var unknown = chapter as Chapter;
				if (unknown != null)
				{
					foreach (UserItem userItem in unknown.UserItems)
					{
						var member = userItem as IChapterMembers;
						if (member != null)
						{
							member.AssignSequenceNumbers();
						}
					}
				}
			}
		}

		private IChapter GetChapterInstance(XmlElement chapterElement)
		{
			string key = chapterElement.GetAttribute("k");
			switch (key)
			{
				case "item-chapter":
					// Plain user chapters come from the factory and are cast with as, so the
					// result is null if the factory builds something that is not an IChapter.
					return _uiFactory.Create(outputContext, outputContext.PropertiesContext, chapterElement) as IChapter;
				case "item-chapter-cover":
					return new ChapterCover(outputContext, chapterElement);
				case "item-chapter-exhibits":
					return new ChapterExhibits(outputContext, chapterElement);
				case "item-chapter-name-index":
				case "item-chapter-surname-index":
					// Both index keys share one class; the element's key tells them apart.
					return new ChapterNameIndex(outputContext, chapterElement);
				case "item-chapter-sources":
					return new ChapterSources(outputContext, chapterElement);
				case "item-chapter-table-of-contents":
					return new ChapterTableOfContents(outputContext, chapterElement);
				case "item-chapter-title-page":
					return new ChapterTitlePage(outputContext, chapterElement);
			}
			// Any other key becomes a generic ChapterOther.
			return new ChapterOther(outputContext, chapterElement);
		}

		private static bool AllowChapter(IChapter iChapter, Dictionary<string, IChapter> oneOnlyChapters)
		{
			if (!iChapter.AllowOneOnly)
			{
				return true;
			}
			// For a one-only key the first instance is kept, and each later one is logged and
			// refused.
			if (oneOnlyChapters.ContainsKey(iChapter.Key))
			{
				log.Warn("Ignoring second (or subsequent) instance of {0} chapter", iChapter.Key.RemovePrefix("item-chapter-"));
				return false;
			}
			oneOnlyChapters.Add(iChapter.Key, iChapter);
			return true;
		}

		internal void Remove(IChapter chapter)
		{
			// This only drops the chapter from this list; anchors registered during construction
			// are left as they are.
			_chapters.Remove(chapter);
		}

		private void AddAnchors(List<IChapter> chapters)
		{
			foreach (IChapter chapter in chapters)
			{
				if (chapter is IAnchorSource unknown)
				{
					unknown.AddAnchors(outputContext.Anchors, null);
				}
			}
		}

		public IChapter GetChapter(string key)
		{
			return GetChapter(_chapters, key);
		}

		private static IChapter GetChapter(List<IChapter> chapters, string key)
		{
			foreach (IChapter chapter in chapters)
			{
				// Keys are matched exactly and case-sensitively; the first match wins, and null is
				// returned if there is none.
				if (chapter.Key.Equals(key))
				{
					return chapter;
				}
			}
			return null;
		}

		public IChapter GetChapterByName(string name)
		{
			foreach (IChapter chapter in _chapters)
			{
				// The raw title is compared ignoring case; the first match wins, and null is
				// returned if there is none.
				if (chapter.GetRawTitle().EqualsIgnoreCase(name))
				{
					return chapter;
				}
			}
			return null;
		}

		public IEnumerator<IChapter> GetEnumerator()
		{
			return _chapters.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _chapters.GetEnumerator();
		}
	}
}
