/*
 * Writes the book's table of contents as an XHTML page with one linked paragraph per listed
 * chapter, wrapped in a gs-toc div. The page is rendered through the standard page set and saved
 * to the user pages folder.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using GedSite;
using CalnoVia.Html;
using CalnoVia.Utility;

namespace GedcomPublisher
{
	internal sealed class ChapterTableOfContents : ChapterOther
	{
		private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());

		public ChapterTableOfContents(OutputContext outputContext, XmlElement valueElement) : base(outputContext, valueElement)
		{
			// Keeps the contents page out of its own listing.
			IncludeInToC = false;

		}

		public override bool RemoveIfFolderEmpty => false;

		public override string FileName
		{
			get
			{
				return "toc.xhtml";
			}
		}

		public void WriteTableOfContents(OutputContext outputContext, EPubFileMode ePubFileMode)
		{
			log.Info("Making table of contents '{0}' ({1})", GetPlainTitle(), FileName);
			var buffer = new StringBuilder();
			Page page = new Page(outputContext, buffer)
			{
				Title = GetPlainTitle(),
				FileName = FileName,
				PageSet = outputContext.PageSets["pageset-standard"],
				Number = 0
			};
			page.Html.IsXHtml = true;
			HtmlBuilder htmlBuilder = new HtmlBuilder
			{
				IsXHtml = true
			};

			htmlBuilder.AppendLine();
			htmlBuilder.TagOpenStart("div")
				.AttributeClass("gs-toc".AsSpan())
				.TagOpenEnd()
				.AppendLine();

			foreach (var chapter in outputContext.Chapters)
			{
				// In MOBI mode the cover chapter is left out of the contents.
				if ((ePubFileMode == EPubFileMode.MOBI) && (chapter is ChapterCover))
				{
					continue;
				}
				if (!chapter.IncludeInToC)
				{
					continue;
				}
				string plainTitle = chapter.GetPlainTitle().Trim();
				// A chapter whose title is empty or only whitespace gets no entry.
				if (string.IsNullOrEmpty(plainTitle))
				{
					continue;
				}

				htmlBuilder.TagOpenStart("p")
					.AttributeClass("gs-toc1".AsSpan())
					.TagOpenEnd();
				// The page is written into the user pages folder, so each link starts with "../"
				// to step up to the parent folder before the chapter's own href.
				htmlBuilder.Tag("a", plainTitle, HtmlUtility.GetHRefAttribute("../" + chapter.GetHRef()));
				htmlBuilder.TagClose()
					.AppendLine();
			}
			htmlBuilder.TagClose();
			
			page.Content.Append(htmlBuilder.StringBuilder);
			((PageSet)page.PageSet).RenderPage(page);
			
			var path = Path.Combine(_pc.Paths.OutputFolder(GedSitePaths.UserPagesFolderName), page.FileName);
			// The file content is the buffer given to the Page constructor, written after
			// RenderPage has run, not the htmlBuilder text directly.
			FileUtility.WriteAllText(path, buffer);
		}
	}
}
