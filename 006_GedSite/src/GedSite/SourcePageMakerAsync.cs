/*
 * Writes the source pages. DoWork groups source references by the page number that SourceLink
 * assigns and hands the groups to a PagerByGrouping. RenderPages walks the pages, reporting
 * progress and checking for cancellation after each page is written. RenderPage builds a Page with
 * its navigation numbers, lists each source formatted by RenderSource, and writes the file.
 */
using GedcomPublisher;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Utility;
using CalnoVia.Windows;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Xml.XPath;
using CalnoVia.Text;

namespace GedSite
{
	internal sealed class SourcePageMakerAsync
	{
		private readonly OutputContext outputContext;
		private readonly PageSets pageSets;
		private readonly string pageTitle;
		private readonly CalnoVia.Properties.PropertiesContext _pc;
		private readonly SourceLink sourceLink;
		private readonly SourceTemplates sourceTemplates;

		public SourcePageMakerAsync(OutputContext outputContext)
		{
			this.outputContext = outputContext;
			_pc = outputContext.PropertiesContext;
			sourceLink = outputContext.SourceLink;
			pageSets = outputContext.PageSets;
			sourceTemplates = outputContext.SourceTemplates;
			pageTitle = _pc.GetStringsValue("strings-pages.title-source-page");
		}

		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

		private int GetSourcePageNumber(SourceReference source)
		{
			return sourceLink.GetPageNumber(source.ID);
		}

		public void DoWork(BackgroundWorker worker, DoWorkEventArgs e)
		{
			FormProgress progressForm = e.Argument as FormProgress;
			// The grouping query below is deferred, so Count and Any each run GetSourcePageNumber
			// over this list again.
			var sources = outputContext.SourceReferences.ToList(); ;

			var groupings = from source in sources
							group source by GetSourcePageNumber(source);

			log.Info("Source pages={0}", groupings.Count().ToString("#0"));

			// With no sources, no folder is created and no pages are written.
			if (groupings.Any())
			{
				var pagedSources = new PagerByGrouping<SourceReference>(groupings);
				log.Info("First page={0}, last page={1}", pagedSources.FirstPage,
					pagedSources.LastPage);

				RenderPages(worker, e, progressForm, pagedSources);
			}
		}

		private void RenderPages(BackgroundWorker worker, DoWorkEventArgs e,
			FormProgress progressForm, PagerByGrouping<SourceReference> pagedSources)
		{
			string makingPage = _pc.GetName("ui.making-source-page");
			string path = _pc.Paths.OutputFolder(GedSitePaths.SourcePagesFolderName);

			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			double progression = 0;
			// With 4 pages the step is 25, so progress reports 25, 50, 75 and 100. A cancel
			// request takes effect only after the current page has been written.
			double step = 100.0 / pagedSources.Count;
			worker.ReportProgress(0);

			foreach (var pageOfSources in pagedSources.Pages)
			{
				var makingPageText = string.Format(makingPage, pageOfSources.Key);
				log.Info(makingPageText);
				progressForm.Message = makingPageText;
				RenderPage(pagedSources, pageOfSources);
				worker.ReportProgress((int)Math.Truncate(progression += step));

				if (worker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
			}
		}

		private void RenderPage(PagerByGrouping<SourceReference> pagedSources, IGrouping<int, SourceReference> sourcePage)
		{
			var page = new Page(outputContext)
			{
				PageSet = pageSets["pageset-sourcepage"],
				Title = string.Format(pageTitle, sourcePage.Key.ToString("n0", outputContext.SiteCulture)),
				FileName = sourceLink.GetPageFilename(sourcePage.Key),
				Number = sourcePage.Key,
				FirstPageNumber = pagedSources.FirstPage,
				LastPageNumber = pagedSources.LastPage
			};

			page.Html.IsXHtml = outputContext.IsXHtml;
			page.PreviousPageNumber = pagedSources.PreviousPage(page.Number);
			page.NextPageNumber = pagedSources.NextPage(page.Number);

			page.Content.Append("<ul class=\"gs-source-list\">");

			foreach (var source in sourcePage)
			{
				// Each reference is resolved to its full Source by ID.
				RenderSource(page, Database.Sources[source.ID]);
			}

			page.Content.Append("</ul>");
			((PageSet)page.PageSet).RenderPage(page);
			FileUtility.WriteAllText(sourceLink.GetPagePathByPageNumber(page.Number), page.Html.StringBuilder);
		}

		private void RenderSource(Page page, Source source)
		{
			StringBuilder sb = new StringBuilder(512);
			sourceTemplates.FormatSource(source, sb);
			var formattedSource = sb.ToString();
			// Double angles are replaced and URLs linkified before the exhibits are appended, so
			// the exhibit HTML passes through neither step.
			formattedSource = formattedSource.ReplaceDoubleAngles();
			formattedSource = ReplaceUrl.ReplaceUrls(formattedSource, outputContext.LinkifyUrl);
			formattedSource += GetExhibits(source);
			var sourceIndex = source.ID.ToString();
			// The id "s" plus the ID is the link anchor. For example, source 12 gets id "s12" and
			// the label "[S12]".
			page.Content.Append("<li class=\"gs-source-item\" id=\"s" + sourceIndex + "\">" + "[S" + sourceIndex + "] " + formattedSource + "</li>");
		}

		private string GetExhibits(Source source)
		{
			if (source.Exhibits.Count > 0)
			{
				var html = new CalnoVia.Html.HtmlBuilder { IsXHtml = outputContext.IsXHtml };
				outputContext.ExhibitsHandler.AddSourceExhibits(html, source);
				return html.ToString();
			}

			return string.Empty;
		}
	}
}
