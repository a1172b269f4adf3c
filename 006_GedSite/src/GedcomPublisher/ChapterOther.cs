/*
 * Base for the built-in chapter kinds. The constructor reads the key, title, table-of-contents
 * flag and optional chapter numbering from the configuration element and allocates a page id.
 * Subclasses override the file name, folder, link, emission and removal. The base EmitChapter only
 * logs and RemoveChapter does nothing, so subclasses call them first and then add their own
 * output.
 */
using GedSite;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using System.Xml;
using System.IO;
using System.Reflection;

namespace GedcomPublisher
{
	[System.Diagnostics.DebuggerDisplay("{GetType().Name}, {FileName}")]
	internal class ChapterOther : IChapter
	{
		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

		private readonly OutputContext _outputContext;
		private readonly string _title;
		protected PropertiesContext _pc;

		public ChapterOther(OutputContext outputContext, XmlElement valueElement)
		{
			this._outputContext = outputContext;
			this._pc = outputContext.PropertiesContext;
			this.ValueElement = valueElement;
			this.Key = valueElement.GetAttribute("k");
			this.PageId = outputContext.PageKeys.GetNewPageId();
			// Unlike Chapter, each of these chapter kinds is limited to one instance.
			this.AllowOneOnly = true;
			PropertyFile file = outputContext.PropertiesContext.File;
			// count-as-chapter is read only if the definition group for this key declares it;
			// otherwise numbering is off.
			if (_pc.Definitions.GetGroup(Key).HasProperty("item.count-as-chapter"))
			{
				this.AssignChapterNumber = file.GetValueBoolean(valueElement, "item.count-as-chapter", false);
			}
			else
			{
				this.AssignChapterNumber = false;
			}
			this.IncludeInToC = file.GetValueBoolean(valueElement, "item.include-in-toc", false);
			this._title = file.GetValueString(valueElement, "item.title");
			// The default folder; subclasses may replace it, as ChapterExhibits does.
			Folder = GedSitePaths.UserPagesFolderName;
		}

		public string Key { get; private set; }

		public int PageId { get; private set; }

		public int ChapterNumber { get; set; }

		public virtual string FileName => PageIds.GetFileName(this.PageId);

		public string Folder { get; set; }

		public bool IncludeInToC { get; protected set; }

		public XmlElement ValueElement { get; private set; }

		public bool AssignChapterNumber { get; private set; }

		public bool AllowOneOnly { get; private set; }

		public virtual bool RemoveIfFolderEmpty => true;

		public virtual bool VersionPerMode => false;


		public virtual string GetTitle()
		{
			// Same rule as Chapter.GetTitle: with numbering on, "Part {#}" and ChapterNumber 2
			// give "Part 2".
			if (this.AssignChapterNumber && this._title.IndexOf("{#}") != -1)
			{
				return this._title.Replace("{#}", this.ChapterNumber.ToString("d0", this._outputContext.SiteCulture));
			}
			else
			{
				return this._title;
			}
		}

		public string GetPlainTitle()
		{
			return GetPlainTitle(this);
		}

		public string GetRawTitle()
		{
			return this._title;
		}

		public static string GetPlainTitle(IChapter chapter)
		{
			// "<br>" and "<br/>" become " - " before the other tags are stripped, so
			// "Family<br/>History" gives "Family - History".
			return chapter.GetTitle().Replace("<br>", " - ").Replace("<br/>", " - ").RemoveHtmlTags();
		}

		public virtual string GetHRef()
		{
			return Folder + "/" + FileName;
		}

		public virtual void EmitChapter(OutputContext outputContext)
		{
			log.Info("Making chapter '{0}' ({1})", GetPlainTitle(), FileName);
		}

		public virtual void RemoveChapter(OutputContext outputContext)
		{
		}
	}
}
