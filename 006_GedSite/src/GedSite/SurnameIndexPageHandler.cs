/*
 * Writes the surname index pages si{n}.xhtml as an IPagedItemHandler. AddSurname collects entries
 * with 1-based positions, and a pager then drives CollectionStart, PageStart, RenderItem and
 * PageEnd for each page, and CollectionEnd. RenderItem feeds each group key to a StringChange,
 * whose Changed event opens a character heading with a nested list. PageStart reopens the heading,
 * marked as continued, when a page begins partway through a character. The shared html builder and
 * listOpen carry the open-tag state from one call to the next.
 */
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Utility;
using CalnoVia.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;

namespace GedSite
{
	internal sealed class SurnameIndexPageHandler :
		IPagedItemHandler<SurnameIndexEntry>
	{
		private const string kPageFileNameFormat = "si{0}.xhtml";
		private readonly string continued;
		private readonly string _firstPageContent;
		private readonly string makingPageFormat;
		private readonly string missingSurname;
		private readonly string nameIndexLinkFormat;
		private readonly string outputFolderPath;
		private readonly HtmlBuilder html;
		private readonly OutputContext outputContext;
		private readonly CalnoVia.Properties.PropertiesContext _pc;
		private readonly FormProgress progressForm;
		private readonly StringChange surnameCharacterChange;
		private readonly List<SurnameIndexEntry> surnames;
		private readonly BackgroundWorker worker;
		private Page page;
		private bool listOpen;

		public SurnameIndexPageHandler(BackgroundWorker worker, FormProgress progressForm,
			OutputContext outputContext, GedSite.UserItems.NameIndexOptions options)
		{
			surnames = new List<SurnameIndexEntry>();
			this.worker = worker;
			this.progressForm = progressForm;
			this.outputContext = outputContext;
			_pc = outputContext.PropertiesContext;

			// With folder "names", page 3 and target 7, the href is "../names/ni3.xhtml#s7".
			nameIndexLinkFormat = "<a href=\"../" + options.Folder + "/ni{0}.xhtml#s{1}\">{2}</a>";

			ItemsPerPage = options.SurnamesPerPage;
			Reserve = options.SurnameIndexReserve;
			_firstPageContent = options.FirstSurnamePageContent;			
			makingPageFormat = _pc.GetName("ui.making-name-index-page");
			missingSurname = _pc.GetStringsValue("strings-names.missing-surname");
			outputFolderPath = _pc.Paths.OutputFolder(GedSitePaths.NameIndexFolderName);
			html = new HtmlBuilder { IsXHtml = outputContext.IsXHtml };
			// html serves only as scratch space here and is cleared before paging begins.
			continued = InitializeContinued(_pc, html);
			surnameCharacterChange = new StringChange();
			surnameCharacterChange.Changed += SurnameCharacterChange_Change;
		}

		private static readonly ILogger log = LogManager.GetLogger
			(MethodBase.GetCurrentMethod());

		public IEnumerable<SurnameIndexEntry> Surnames
		{
			get { return surnames; }
		}

		public int ItemsPerPage { get; }

		public int Reserve { get; }

		public string SurnameCharacterIndex { get; internal set; }

		public string PageTitle { get; internal set; }

		public static string InitializeContinued(PropertiesContext propertiesContext,
			HtmlBuilder html)
		{
			var continued = propertiesContext.GetStringsValue("strings-surname-index.continued");

			if (!string.IsNullOrEmpty(continued))
			{
				html.TagOpenStart("span").AttributeClass("gs-continued".AsSpan()).TagOpenEnd().Append(continued).TagClose();
				continued = html.ToString();
				html.Clear();
			}
			return continued;
		}

		/// <summary>
		/// The position is the count plus one, so the first surname is 1. The same value is stored
		/// in the entry and returned.
		/// </summary>
		public int AddSurname(char surnameCharacter, string surname, int nameIndexPageNumber)
		{
			int position = surnames.Count + 1;
			surnames.Add(new SurnameIndexEntry(surnameCharacter, surname,
				nameIndexPageNumber, position));

			return position;
		}

		#region IPagedItemHandler implementation

		public void CollectionStart(IPager<SurnameIndexEntry> pager,
			IEnumerable<SurnameIndexEntry> collection)
		{
			log.Info("Started making Surname Index pages");
			worker.ReportProgress(0);
		}

		public void CollectionEnd(IPager<SurnameIndexEntry> pager,
			IEnumerable<SurnameIndexEntry> collection)
		{
			log.Info("Finished making Surname Index pages");
			worker.ReportProgress(100);
		}

		public void PageStart(IPager<SurnameIndexEntry> pager,
			IEnumerable<SurnameIndexEntry> collection,
			int pageNumber, int firstItem, int lastItem)
		{
			progressForm.Message = string.Format(makingPageFormat, pageNumber.ToString());

			// firstItem and lastItem index the surnames list directly.
			log.Info("Start of surname page {0}, items {1}({2}) to {3}({4})", pageNumber,
				firstItem, surnames[firstItem].Surname, lastItem, surnames[lastItem].Surname);

			outputContext.SurnameIndexLastPage = pageNumber;
			page = new Page(outputContext)
			{
				PageSet = outputContext.PageSets[pageNumber == 1 ?
				"pageset-name-index" : "pageset-content-only"],
				Title = PageTitle,
				FileName = string.Format(kPageFileNameFormat, pageNumber),
				Number = pageNumber,
				FirstPageNumber = pager.FirstPage,
				LastPageNumber = pager.LastPage,
				PreviousPageNumber = pager.PreviousPage,
				NextPageNumber = pager.NextPage
			};

			page.Html.IsXHtml = outputContext.IsXHtml;

			if (pageNumber == 1)
			{
				page.Content.Append(_firstPageContent);
				page.Content.Append(SurnameCharacterIndex);
			}

			html.TagOpenStart("ul").AttributeClass("gs-name-index".AsSpan()).TagOpenEnd();

			// Matches only when the tracked character equals this page's first key, which means
			// the previous page ended inside that character. While CurrentValue is null, no
			// heading is opened here.
			if (surnameCharacterChange.CurrentValue != null && surnameCharacterChange.CurrentValue.Equals(pager.Item.GroupKey, StringComparison.OrdinalIgnoreCase))
			{
				RenderSurnameCharacter(pager.Item.GroupKey, true);
			}
		}

		public void PageEnd(IPager<SurnameIndexEntry> pager,
			IEnumerable<SurnameIndexEntry> collection,
			int pageNumber, int firstItem, int lastItem)
		{
			// For example, lastItem 49 of 200 items reports 24.
			double progress = 100.0 * lastItem / pager.ItemCount;
			worker.ReportProgress((int)Math.Truncate(progress));

			// The three closes end the inner surname list, its character li, and the outer
			// gs-name-index list. listOpen is reset so that the next heading does not close them
			// again.
			html.TagClose();
			html.TagClose();

			html.TagClose();
		
			listOpen = false;

			page.Content.Append(html.StringBuilder);
			html.Clear();
			((PageSet)page.PageSet).RenderPage(page);

			var sbFile = page.Html.StringBuilder;
			FileUtility.WriteAllText(Path.Combine(outputFolderPath, page.FileName), sbFile);
		}

		private void SurnameCharacterChange_Change(object sender, StringChangedEventArgs e)
		{
			RenderSurnameCharacter(e.Value, false);
		}

		private void RenderSurnameCharacter(string groupKey, bool isContinuation)
		{
			// Closes the previous character's nested list and its li before opening the next
			// heading.
			if (listOpen)
			{
				html.TagClose();
				html.TagClose();
			}

			string id = string.Empty;

			if (!isContinuation)
			{
				// The id is "ci" plus the character code, so 'S' gives "ci83". Continued headings
				// get no id, which keeps each id to one element.
				id = HtmlUtility.GetAttribute("id", "ci" + Convert.ToInt32(groupKey[0]));
			}

			html.TagOpen("li", id).Append(groupKey);

			if (isContinuation)
			{
				html.Append(continued);
			}

			html.TagOpenStart("ul").AttributeClass("gs-surname-list".AsSpan()).TagOpenEnd();

			listOpen = true;
		}

		public void RenderItem(IPager<SurnameIndexEntry> pager,
			IEnumerable<SurnameIndexEntry> collection, SurnameIndexEntry item)
		{
			// SetValue can raise Changed, which writes the character heading before this item's
			// li.
			surnameCharacterChange.SetValue(item.GroupKey, StringComparison.OrdinalIgnoreCase);
			string surnameLink = string.Format(nameIndexLinkFormat,
				item.NameIndexPageNumber.ToString(), item.NameIndexTargetNumber.ToString(),
				item.SurnameForDisplay(missingSurname));

			html.Tag("li", surnameLink);
		}

		#endregion
	}
}
