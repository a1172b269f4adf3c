/*
 * Builds the cover chapter: a fixed cover.xhtml page that shows one cover image. EmitChapter first
 * logs through the base class and makes sure cover.jpg exists in the user images folder. If it
 * does not exist, the image is generated from a template using the configured site title and
 * author. It then renders a centred image-only page with the cover page set and writes it to the
 * user pages folder.
 */
using System.Text;
using GedSite;
using CalnoVia.Properties;
using CalnoVia.Utility;
using System.Xml;
using System.Reflection;
using System.IO;

namespace GedcomPublisher
{
	internal sealed class ChapterCover : ChapterOther
	{
		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

		public const string kCoverImageFile = "cover.jpg";
		public const string kCoverHtmlFile = "cover.xhtml";
		
		public ChapterCover(OutputContext outputContext, XmlElement valueElement)
			: base(outputContext, valueElement)
		{
			// Always listed in the table of contents, overriding the value the base constructor
			// read from configuration.
			IncludeInToC = true;
		}

		public override string FileName => kCoverHtmlFile;

		public override bool RemoveIfFolderEmpty => false;

		public override void EmitChapter(OutputContext outputContext)
		{
			base.EmitChapter(outputContext);

			// The image is ensured before the page that refers to it is written.
			EnsureThereIsACover(outputContext);

			StringBuilder stringBuilder = new StringBuilder();
			Page page = new Page(outputContext, stringBuilder) { Title = GetTitle(), FileName = FileName, PageSet = outputContext.PageSets["pageset-coverpage"], Number = 0 };
			page.Html.IsXHtml = true;
			page.ExtraHead = @"<style type=""text/css"">
body { text-align: center; padding: 0; margin: 0; }
div { text-align: center; padding: 0; margin: 0; }
img { padding: 0; margin: 0; max-height: 100%; max-width: 100%; }
</style>";

			// The image is scaled to fit by the max-height and max-width rules in ExtraHead above.
			page.Content.Append(@"<div><img src=""../ui/cover.jpg"" alt=""""/></div>");

			log.Info("Making chapter '{0}' ({1})", page.Title, page.FileName);
			(page.PageSet as PageSet).RenderPage(page);
			FileUtility.WriteAllText(Path.Combine(_pc.Paths.OutputFolder(GedSitePaths.UserPagesFolderName), page.FileName), stringBuilder);
		}

		private void EnsureThereIsACover(OutputContext outputContext)
		{
			GedPubPaths paths = outputContext.PropertiesContext.Paths as GedPubPaths;
			string outputFile = paths.OutputFile(GedSitePaths.UserImagesFolderName, kCoverImageFile);
			// An existing image, whatever produced it, is left unchanged; a new one is generated
			// only when the file is missing.
			if (File.Exists(outputFile))
			{
				return;
			}

			log.Info("Making cover from template");

			// Build a cover image
			string templateFile = Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Templates", kCoverImageFile);
			string siteTitle = _pc.File.GetValueString("main.site-title");
			string authorString = _pc.File.GetValueString("metadata.author");
			CoverCreator.Create(templateFile, outputFile, siteTitle, authorString);		
		}
	}
}
