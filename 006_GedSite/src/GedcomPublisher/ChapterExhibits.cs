/*
 * Builds the exhibits chapter. Its Folder is the exhibit pages folder, but its own page is linked
 * from and written to the user pages folder. EmitChapter renders a standard page with no content
 * added here, and RemoveChapter also deletes that page file if it exists.
 */
using System.Text;
using GedSite;
using CalnoVia.Properties;
using CalnoVia.Utility;
using System.Xml;
using System.IO;

namespace GedcomPublisher
{
	internal sealed class ChapterExhibits : ChapterOther
	{
		public ChapterExhibits(OutputContext outputContext, XmlElement valueElement)
			: base(outputContext, valueElement)
		{
			Folder = GedSitePaths.ExhibitPagesFolderName;
		}

		public override string GetHRef()
		{
			// Uses the user pages folder rather than Folder, matching where EmitChapter writes the
			// file.
			return GedSitePaths.UserPagesFolderName + "/" + FileName;
		}

		public override void EmitChapter(OutputContext outputContext)
		{
			base.EmitChapter(outputContext);

			StringBuilder stringBuilder = new StringBuilder();
			Page page = new Page(outputContext, stringBuilder) { Title = GetTitle(), FileName = FileName, PageSet = outputContext.PageSets["pageset-standard"], Number = 0 };
			page.Html.IsXHtml = true;
			(page.PageSet as PageSet).RenderPage(page);
			FileUtility.WriteAllText(Path.Combine(_pc.Paths.OutputFolder(GedSitePaths.UserPagesFolderName), FileName), stringBuilder);
		}

		public override void RemoveChapter(OutputContext outputContext)
		{
			base.RemoveChapter(outputContext);

			string outputFile = Path.Combine(_pc.Paths.OutputFolder(GedSitePaths.UserPagesFolderName), FileName);
			if (File.Exists(outputFile))
			{
				File.Delete(outputFile);
			}
		}
	}
}
