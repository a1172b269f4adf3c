/*
 * Builds a user-defined chapter from a configuration element and writes it as one or more XHTML
 * pages in the user pages folder. Items are added with AddItem, then AssignPageIdToItems must run
 * before EmitChapter or AddAnchors, because both read the page id of each item. EmitChapter groups
 * consecutive items that share a page id into item sets. For each set it opens a page, renders the
 * items of the "content" section and writes the file. During rendering, ItemTypeChange watches
 * each change of item kind to open and close lists and tables, and to start or flush the citation
 * list kept on the shared output context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using GedSite;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;

namespace GedcomPublisher
{
	[System.Diagnostics.DebuggerDisplay("{GetType().Name}, {FileName}, {userItems.Count} items")]
	internal sealed class Chapter : UserItem, IChapter, IAnchorSource
	{
		/// <summary>
		/// Shared by all chapters; used to log the start of each chapter.
		/// </summary>
		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

		private readonly bool centerContent;
		private readonly List<int> pageIds;
		private readonly bool showTitle;
		private readonly string title;
		private readonly List<UserItem> userItems;
		/// <summary>
		/// Counts citation groups across the whole chapter and is never reset here, so each group
		/// of heading or include items gets the next set number: 1, 2, 3 and so on.
		/// </summary>
		private int referencesSetNumber;

		public Chapter(OutputContext oc, PropertiesContext pc, System.Xml.XmlElement element, int id)
			: base(oc, pc, element, id)
		{
			userItems = new List<UserItem>();
			pageIds = new List<int>();

			// IncludeInToC is set to true here, but the configuration read below overwrites it
			// with a default of false.
			ListItem = true;
			PageItem = true;
			IncludeInToC = true;

			referencesSetNumber = 0;

			Key = element.GetAttribute("k");
			// Allocates a fresh page id for the chapter's first page; item sets with no items of
			// their own fall back to it.
			PageId = oc.PageKeys.GetNewPageId();
			AssignChapterNumber = _pc.File.GetValueBoolean(element, "item.count-as-chapter", false);
			title = _pc.File.GetValueString(element, "item.title");
			showTitle = _pc.File.GetValueBoolean(element, "item.show-title", false);
			IncludeInToC = _pc.File.GetValueBoolean(element, "item.include-in-toc", false);
			centerContent = _pc.File.GetValueBoolean(element, "item-chapter.center-content", false);
		}

		public bool AllowOneOnly => false;

		public bool AssignChapterNumber { get; private set; }
		
		public IReadOnlyList<int> ChapterPageIds => pageIds.AsReadOnly();

		public string FileName => PageIds.GetFileName(PageId);

		public string Folder => GedSitePaths.UserPagesFolderName;

		public string Key { get; private set; }

		public int ChapterNumber { get; set; }

		public bool IncludeInToC { get; private set; }
		
		public bool RemoveIfFolderEmpty => false;

		public bool VersionPerMode => false;

		public IRenderPerson RenderPerson { get; set; }

		public IReadOnlyList<UserItem> UserItems => userItems.AsReadOnly();

		public override string GetTitle()
		{
			// When numbering is on and the placeholder is present, "{#}" is replaced with the
			// number in site culture, so "Chapter {#}" with ChapterNumber 3 gives "Chapter 3";
			// otherwise the raw title is returned.
			if (this.AssignChapterNumber && this.title.IndexOf("{#}") != -1)
			{
				return title.Replace("{#}", this.ChapterNumber.ToString("d0", this._oc.SiteCulture));
			}
			else
			{
				return this.title;
			}
		}

		public string GetPlainTitle()
		{
			return ChapterOther.GetPlainTitle(this);
		}

		public string GetRawTitle()
		{
			return this.title;
		}

		public string GetHRef()
		{
			// Relative path from the site root, unlike GetUrl, which adds "../" so the link first
			// goes up one folder level.
			return Folder + "/" + FileName;
		}

		/// <summary>
		/// Does nothing for this chapter type.
		/// </summary>
		public void RemoveChapter(OutputContext outputContext)
		{
		}

		// emitted as a chapter (EmitChapter), never as an item of another page
		public override void EmitContent(Page page, HtmlBuilder html) { }

		public void EmitChapter(OutputContext outputContext)
		{
			Chapter.log.Info("Making chapter '{0}' ({1})", GetPlainTitle(), FileName);

			// There is always at least one set, so the chapter's own page is written even when it
			// has no items.
			foreach (ItemSet x in GetItemSets())
			{
				EmitItemSet(x);
			}
		}

		private class ItemSet
		{
			public List<UserItem> Items { get; }
			public ItemSet()
			{
				Items = new List<UserItem>();
			}
		}

		private void EmitItemSet(ItemSet itemSet)
		{
			// A set takes the page id of its first item; all items in a set share that id. An
			// empty set uses the chapter's own page.
			int pageId = this.PageId;
			if (itemSet.Items.Count > 0)
			{
				pageId = itemSet.Items[0].PageId;
			}

			var page = this.PageOpen(pageId);
			
			page.Content.Append(EmitSection(page, "content", itemSet.Items));
			
			this.PageClose(page);
		}

		/// <summary>
		/// Renders only the items whose configured page section equals the given section name; this
		/// method is used for both "head" and "content".
		/// </summary>
		private StringBuilder EmitSection(Page page, string section, List<UserItem> items)
		{
			HtmlBuilder html = new HtmlBuilder() { IsXHtml = true };
			try
			{
				UserItem previousItem = null;
				bool div = false;
				// The centering div is only added in the content section, never in head.
				if (section.Equals("content") && centerContent)
				{
					html.TagOpenStart("div").AttributeClass("gs-center".AsSpan()).TagOpenEnd();
					div = true;
				}

				UserItemListType.SetListBuilder(html, "ul");
				foreach (UserItem item in items)
				{
					if (ItemIsForSection(item, section))
					{
						ItemTypeChange(html, item, previousItem); // Might emit citation for previous item, too
						IChapterMembers chapterMembers = item as IChapterMembers;
						if (chapterMembers != null)
						{
							EmitChapterMembers(page, html, chapterMembers);
						}
						else
						{
							item.EmitContent(page, html);
						}
						previousItem = item;
					}
				}
				// A final change to a null item closes any open list or table and flushes the
				// citations of the last group.
				if (previousItem != null)
				{
					ItemTypeChange(html, null, previousItem); // Emit citation for previous item, if any
				}

				if (div)
				{
					html.TagClose();
				}
			}
			finally // Be sure to undo assignments
			{
				// Clears the citation state even if an item throws, so the next section or page
				// does not inherit references from this one.
				this._oc.CitationReferences = null;
				this._oc.CitationContextId = -1;
			}
			return html.StringBuilder;
		}

		private bool ItemIsForSection(UserItem item, string section)
		{
			// An exact string match: an item with no page section set matches neither "head" nor
			// "content".
			if (_pc.File.GetValueString(item.ValueElement, "item.page-section") == section)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		private void EmitChapterMembers(Page page, HtmlBuilder html, IChapterMembers chapterMembers)
		{
			// The first batch of people goes into the page that is already open, inside the
			// current section.
			if (chapterMembers.PersonPageId != -1)
			{
				chapterMembers.RenderPeople(page, html, this.RenderPerson, chapterMembers.PersonPageId);
			}
			// Repeats as long as PersonPageId is not -1. Each pass opens a separate page for the
			// current PersonPageId, renders into a fresh builder and writes that page to disk.
			while (chapterMembers.PersonPageId != -1)
			{
				HtmlBuilder html2 = new HtmlBuilder() { IsXHtml = true };
				page = this.PageOpen(chapterMembers.PersonPageId);
				
				chapterMembers.RenderPeople(page, html2, this.RenderPerson, chapterMembers.PersonPageId);

				page.Content.Append(html2.StringBuilder);
				this.PageClose(page);
			}
		}

		private Page PageOpen(int pageId)
		{
			StringBuilder stringBuilder = new StringBuilder(32768);
			Page page = new Page(this._oc, stringBuilder) { Title = this.GetTitle(), FileName = PageIds.GetFileName(pageId), Number = 0 };
			page.Html.IsXHtml = true;
			// The standard page set, which shows the title, is used only for the chapter's own
			// first page and only when show-title is on; all other pages use the content-only set.
			page.PageSet = _oc.PageSets[showTitle && pageId == PageId ? "pageset-standard" : "pageset-content-only"];
			// Each page gets the "head" items of the whole chapter in its head. Because this goes
			// through EmitSection, it also resets the citation state on the context.
			page.ExtraHead += EmitSection(page, "head", userItems).ToString();
			// Records every page id opened, for ChapterPageIds.
			pageIds.Add(pageId);
			return page;
		}

		private void PageClose(Page page)
		{
			(page.PageSet as PageSet).RenderPage(page);
			FileUtility.WriteAllText(Path.Combine(_pc.Paths.OutputFolder(GedSitePaths.UserPagesFolderName), page.FileName), page.Html.StringBuilder);
		}

		private List<ItemSet> GetItemSets()
		{
			List<ItemSet> itemsSets = new List<ItemSet>();

			int prevId = -1;
			// A new set starts whenever the page id differs from the previous item's, so only
			// consecutive items are grouped together.
			foreach (UserItem item in userItems)
			{
				if (item.PageId != prevId)
				{
					itemsSets.Add(new ItemSet());
					prevId = item.PageId;
				}
				// else append item to most recent items-set

				itemsSets[itemsSets.Count - 1].Items.Add(item);
			}

			if (itemsSets.Count == 0)
			{
				itemsSets.Add(new ItemSet());
			}

			return itemsSets;
		}

		public override string GetUrl()
		{
			return "../" + GedSitePaths.UserPagesFolderName + "/" + FileName;
		}

		private static bool IsUserContentItem(UserItem item)
		{
			// Only headings and includes take part in citation collection; null and chapter-member
			// items do not.
			if (item == null || item is IChapterMembers)
			{
				return false;
			}
			else
			{
				return (item is UserItemHeading || item is UserItemInclude);
			}
		}

		// Update the output context as needed for an item type change
		// and/or emit close tags for the previous item type and/or
		// emit open tags for the following item type.
		// If the item type changed then first emit the citation list.
		private void ItemTypeChange(HtmlBuilder html, UserItem currentItem, UserItem previousItem)
		{
			bool previousIsUserContent = IsUserContentItem(previousItem);
			bool currentIsUserContent = IsUserContentItem(currentItem);
			// Acts only when moving into or out of a group of heading or include items. Within a
			// group, references keep accumulating.
			if (previousIsUserContent != currentIsUserContent)
			{
				if (currentIsUserContent)
				{
					// Start citation reference collection
					this._oc.CitationReferences = new CitationReferences(this._oc.CitationRepositories) { SetNumber = ++this.referencesSetNumber };
					this._oc.Subject = null;
					this._oc.CitationContextId = -1;
				}
				// Leaving a group writes its citations before any list or table close tags below.
				if (previousIsUserContent)
				{
					// Emit citation list
					EmitCitationList(_oc, html);
					_oc.CitationReferences = null;
					_oc.CitationContextId = -1;
				}
			}

			// A null item counts as neither a list item nor a table row, so the first item only
			// opens and the final null call only closes.
			bool previousListItem = previousItem?.ListItem == true;
			bool currentListItem = currentItem?.ListItem == true;
			if (previousListItem && !currentListItem)
			{
				// Emit list-close tag
				ListClose(html);
			}
			if (currentListItem && !previousListItem)
			{
				// Emit list-open tag
				ListOpen(html);
			}

			bool previousTableRow = previousItem?.TableRow == true;
			bool currentTableRow = currentItem?.TableRow == true;
			if (previousTableRow && !currentTableRow)
			{
				TableClose(html);
			}
			if (currentTableRow && !previousTableRow)
			{
				TableOpen(html);
			}
		}

		/// <summary>
		/// Writes nothing when no references were collected; otherwise it writes the optional
		/// heading and then the numbered list.
		/// </summary>
		internal static void EmitCitationList(OutputContext outputContext, HtmlBuilder html)
		{
			// Assumes that if this chapter has a heading then it has content (so this is only called to emit citations for chapter content)
			if (outputContext.CitationReferences.Count == 0)
			{
				return;
			}
			html.AppendLine();

			EmitCitationListHeading(outputContext, html);
			EmitCitations(outputContext, html);
		}

		private static void EmitCitationListHeading(OutputContext outputContext, HtmlBuilder html)
		{
			// Citation list heading
			if (outputContext.GetPersonEntry(item => item is PersonEntryCitationList ) is PersonEntryCitationList pec && pec.ShowHeading)
			{
				string headingText = outputContext.PropertiesContext.GetStringsValue("strings-person-entry.citation-section-heading");
				if (string.IsNullOrEmpty(headingText))
				{
					// Heading not emitted
				}
				else
				{
					html.TagOpenStart("h2").AttributeClass("gs-pe-heading".AsSpan()).TagOpenEnd().Append(headingText).TagClose().AppendLine("");
				}
			}
		}

		private static void EmitCitations(OutputContext outputContext, HtmlBuilder html)
		{
			html.TagOpenStart("ol").AttributeClass("gs-cite-list".AsSpan()).TagOpenEnd();
			List<CitationReference> references = outputContext.CitationReferences.GetReferences();
			for (int i = 0; i < references.Count; ++i) // Can't use foreach since might change list during enumeration
			{
				CitationReference reference = references[i];
				// The reference at each position must carry the matching 1-based number; for
				// example, the third entry must be number 3, or an exception is thrown.
				if (reference.ReferenceNumber != i + 1)
				{
					throw new ArgumentException("Reference number mismatch");
				}
				html.TagOpenStart("li").AttributeClass("gs-cite-item".AsSpan()).AttributeId(PersonEntryCitation.GetTarget(outputContext.CitationReferences, i + 1).AsSpan()).TagOpenEnd();
				// A source number is shown only for a non-negative SourceID.
				if (reference.SourceID >= 0)
				{
					outputContext.SourceLink.EmitSourceNumber(html, reference.SourceID);
				}
				html.Append(reference.Text);
				html.TagClose();
			}
			html.TagClose();
			// Empties the collection after writing, so a later flush does not repeat these
			// references.
			outputContext.CitationReferences.Clear();
		}

		internal void AssignPageIdToItems()
		{
			// The first item joins the chapter's own page unless it is a people item with a page
			// break. After any people item, pageId becomes -1 so the next item starts a new page.
			int pageId = this.PageId;
			for (int i = 0; i < userItems.Count; ++i)
			{
				var personMember = this.userItems[i] as ChapterPeople;
				if (personMember != null)
				{
					// && binds tighter than ||. For the items Heading, People without a break,
					// Heading: the first heading takes page P, the people item also takes P, and
					// the last heading gets a new page Q.
					if ((i != 0) && personMember.PageBreak || pageId == -1)
					{
						pageId = this._oc.PageKeys.GetNewPageId();
					}
					personMember.PageId = pageId;
					pageId = -1;
				}
				else
				{
					if (pageId == -1)
					{
						pageId = this._oc.PageKeys.GetNewPageId();
					}
					this.userItems[i].PageId = pageId;
				}
			}		
		}

		public void AddAnchors(AnchorManager anchors, string parentHRef)
		{
			foreach (var item in userItems)
			{
				var itemAnchor = item as IAnchorSource;
				if (itemAnchor != null)
				{
					// The link is built from each item's page id, so it relies on
					// AssignPageIdToItems having already run.
					string itemHRef = string.Format("../{0}/ch{1}.xhtml", GedSitePaths.UserPagesFolderName, item.PageId.ToString());
					itemAnchor.AddAnchors(anchors, itemHRef);
				}
			}
		}

		internal void AddItem(UserItem userItem)
		{
			userItems.Add(userItem);
		}

		private static void ListOpen(HtmlBuilder html)
		{
			html.ListBuilder.Open();
		}

		private static void ListClose(HtmlBuilder html)
		{
			// End list, if any
			html.ListBuilder.Close();
		}

		private static void TableOpen(HtmlBuilder html)
		{
			html.TagOpen("table");
		}

		private static void TableClose(HtmlBuilder html)
		{
			html.TagClose();
		}

	}
}
