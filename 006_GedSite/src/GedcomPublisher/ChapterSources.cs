/*
 * Chapter for source pages, whose files live in the source pages folder. On removal it runs the
 * base cleanup and then also deletes its fixed entry page, s1.xhtml, from the user pages folder.
 */
using System.IO;
using System.Xml;
using GedSite;

namespace GedcomPublisher
{
	internal sealed class ChapterSources : ChapterOther
	{
		public ChapterSources(OutputContext outputContext, XmlElement valueElement)
			: base(outputContext, valueElement)
		{
			Folder = GedSitePaths.SourcePagesFolderName;
		}

		public override string FileName
		{
			get
			{
				return "s1.xhtml";
			}
		}

		public override void RemoveChapter(OutputContext outputContext)
		{
			base.RemoveChapter(outputContext);
			string path = Path.Combine(_pc.Paths.OutputFolder(GedSitePaths.UserPagesFolderName), this.FileName);
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}
	}
}
