/*
 * Builds the OPF package document of an e-book as a BackgroundWorker job. DoWork first writes the
 * table of contents, then MakeOpf loads a template, fills its opf:sub placeholders from project
 * properties and chapters, lists the files on disk in the manifest, orders chapter pages in the
 * spine, adds guide references and saves the result under OPS. Manifest ids and spine idrefs both
 * come from GetOpfId applied to paths made relative to the output folder, so the two lists match.
 * EPubFileMode decides which cover entries appear. Progress rises in fixed steps between stages,
 * and a pending cancellation stops the build before the file is saved.
 */
using GedSite;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.Xml;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;
using static CalnoVia.Genealogy.Database;

namespace GedcomPublisher
	{
	internal sealed class OpfMakerAsync
		{
		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod()!);
		/// <summary>
		/// OPF namespace given to every element created here; it is also bound to both the default
		/// and the "opf" prefixes when the template is queried.
		/// </summary>
		private const string kDefaultNamespace = "http://www.idpf.org/2007/opf";
		private const string kMimeTypeJPG = "image/jpeg";
		private const string kMimeTypePNG = "image/png";
		private const string kMimeTypeGIF = "image/gif";
		private const string kMimeTypeNCX = "application/x-dtbncx+xml";
		private const string kMimeTypeCSS = "text/css";
		private const string kMimeTypeJS = "text/javascript";
		private const string kMimeTypePDF = "application/pdf";
		private const string kMimeTypeAudioWAV = "audio/wav";
		private const string kMimeTypeBMP = "image/bmp";
		private const string kMimeTypeTIFF = "image/tiff";
		private const string kMimeTypeText = "text/plain";
		private const string kMimeTypeMP4 = "video/mp4";
		private const string kMimeTypeAudioMPEG = "audio/mpeg";
		private const string kMimeTypeVideoMPEG = "video/mpeg";
		private const string kMimeTypeQuicktime = "video/quicktime";
		private const string kMimeTypeAVI = "video/x-msvideo";

		/// <summary>
		/// Output folder root; GetOpfHRef cuts its length plus one separator off absolute paths, so
		/// every path passed there must lie beneath it.
		/// </summary>
		private readonly string basePath;
		/// <summary>
		/// Cover chapter page in the user pages folder; it stays null when there is no cover
		/// chapter, and then ExcludeFile matches no file.
		/// </summary>
		private readonly string coverFilePath;
		private readonly GedPubPaths gedPubPaths;
		private readonly OutputContext outputContext;
		private readonly PropertiesContext _pc;
		/// <summary>
		/// Stored by DoWork and used by UpdateProgress, so the build methods may only run after
		/// DoWork has set them.
		/// </summary>
		private BackgroundWorker worker = null!;
		private DoWorkEventArgs doWorkEventArgs = null!;
		private double progress;
		/// <summary>
		/// MakeOpf calls UpdateProgress five times, so steps of 20 take progress from 0 to 100.
		/// </summary>
		private double progressIncrement;

		public OpfMakerAsync(OutputContext outputContext)
			{
			this.outputContext = outputContext;
			_pc = outputContext.PropertiesContext;
			gedPubPaths = (GedPubPaths) _pc.Paths;
			basePath = gedPubPaths.OutputFolder();
			// EPUB3 unless a caller changes the property before DoWork.
			EPubFileMode = EPubFileMode.EPUB3;
			IChapter? coverChapter = outputContext.Chapters.GetChapter("item-chapter-cover");
			if (coverChapter != null)
				coverFilePath = Path.Combine(_pc.Paths.OutputFolder(GedSitePaths.UserPagesFolderName), coverChapter.FileName);
			}

		public EPubFileMode EPubFileMode { get; set; }

		public void DoWork(BackgroundWorker worker, DoWorkEventArgs e)
			{
			this.worker = worker;
			doWorkEventArgs = e;
			progress = 0;
			progressIncrement = 20.0;
			worker.ReportProgress(0);
			// Runs before MakeOpf, whose manifest lists whatever files are on disk at that moment.
			MakeTableOfContents();
			MakeOpf();
			}
		private void MakeTableOfContents()
			{
			if (outputContext.Chapters.GetChapter("item-chapter-table-of-contents") is ChapterTableOfContents tableOfContents)
				tableOfContents.WriteTableOfContents(outputContext, EPubFileMode);
			}
		private bool MakeOpf()
			{
			XmlDocument doc = new();
			// The template comes from the Templates folder beside the application, not from the
			// project.
			doc.Load(Path.Combine(CalnoVia.Utility.ApplicationInformation.RtPath.BaseDirectory, @"Templates", @"content.opf"));
			XmlNamespaceManager nsm = new(doc.NameTable);
			// XPath does not use a default-namespace mapping, so the queries below use the opf
			// prefix; both prefixes name the same namespace.
			nsm.AddNamespace(@"", kDefaultNamespace);
			nsm.AddNamespace(@"opf", kDefaultNamespace);
			nsm.AddNamespace(@"dc", @"http://purl.org/dc/elements/1.1/");

			MakeSubstitutions(doc, nsm);
			if (!UpdateProgress()) return false;
			MakeManifest(doc, nsm);
			if (!UpdateProgress()) return false;
			MakeSpine(doc, nsm);
			if (!UpdateProgress()) return false;
			MakeGuide(doc, nsm);
			if (!UpdateProgress()) return false;

			// An existing package file is deleted only here; a cancel at an earlier stage returns
			// before this point and leaves the old file in place.
			string opfPath = gedPubPaths.BookFile(@"OPS", @"content.opf");
			if (File.Exists(opfPath))
				File.Delete(opfPath);
			doc.Save(opfPath);

			return UpdateProgress();
			}

		private void MakeSubstitutions(XmlDocument doc, XmlNamespaceManager nsm)
			{
			// The matches are copied to a list before any placeholder is replaced or removed.
			foreach (XmlElement element in doc.DocumentElement!.SelectNodes(@"//opf:sub", nsm)!.Cast<XmlElement>().ToList())
				{
				MakeSubstitution(element);
				}
			}
		private void MakeSubstitution(XmlElement element)
			{
			(string scheme, string parameter) = GetSchemeAndParameter(element);
			if (scheme.EqualsIgnoreCase(@"prop"))
				InsertProperty(element, parameter);
			else if (scheme.EqualsIgnoreCase(@"func"))
				{
				switch (parameter)
					{
					case @"author":
						InsertAuthor(element);
						break;
					case @"cover":
						InsertCover(element);
						break;
					case @"identifier":
						InsertIdentifier(element);
						break;
					case @"publish-date":
						InsertPublishDate(element);
						break;
					case @"modified-date":
						InsertModifiedhDate(element);
						break;
					case @"title":
						InsertTitle(element);
						break;
					}
				}
			}
		private void InsertProperty(XmlElement element, string parameter)
			{
			string value = _pc.File.GetValueString(parameter);
			element.ReplaceOrRemove(value);
			}
		private void InsertAuthor(XmlElement element)
			{
			string author = _pc.File.GetValueString(@"metadata.author");
			if (string.IsNullOrEmpty(author))
				author = @"anon";
			string authorFileAs = _pc.File.GetValueString(@"metadata.author-file-as");
			if (string.IsNullOrEmpty(authorFileAs))
				authorFileAs = @"anon";

			// Taken before the placeholder is replaced, because the file-as attribute goes on the
			// enclosing meta element.
			XmlElement metaElement = (XmlElement) element.ParentNode!;
			element.ReplaceOrRemove(author);
			// Each of the two values falls back to "anon" on its own, so a set author can still
			// get an "anon" file-as.
			metaElement.SetAttribute(@"file-as", kDefaultNamespace, authorFileAs);
			}
		private void InsertCover(XmlElement element)
			{
			if (outputContext.Chapters.GetChapter("item-chapter-cover") == null)
				{
				element.ReplaceOrRemove(string.Empty);
				return;
				}
			// Checks for cover.jpg in the user images folder, not for the cover page held in the
			// coverFilePath field; a missing image is logged and the placeholder is emptied.
			string coverFilePath = gedPubPaths.OutputFile(GedSitePaths.UserImagesFolderName, "cover.jpg");
			if (!File.Exists(coverFilePath))
				{
				log.Error("Image file not found: '{0}'", coverFilePath);
				element.ReplaceOrRemove(string.Empty);
				return;
				}

			string opfCoverFilePath;
			string relativeUrl = gedPubPaths.RelativeUrl(coverFilePath);
			// Drops the first three characters of the relative URL (for a value that begins with
			// "../", that prefix); GetOpfId then turns the rest into the manifest id that the
			// cover meta points at.
			opfCoverFilePath = relativeUrl[3..^0];

			XmlElement metaElement = (XmlElement) element.ParentNode!;
			// Setting IsEmpty removes all child nodes, the placeholder included, and leaves a
			// self-closing meta whose content attribute names the cover image.
			metaElement.IsEmpty = true;
			metaElement.SetAttribute(@"content", GetOpfId(opfCoverFilePath));
			}
		private void InsertIdentifier(XmlElement element)
			{
			Identifier identifier = new(_pc, EPubFileMode);
			if (string.IsNullOrEmpty(identifier.Value))
				{
				element.ReplaceOrRemove(@"none");
				}
			else
				{
				XmlElement metaElement = (XmlElement) element.ParentNode!;
				// For example, a Type of "isbn" and a Value of "123" give "urn:isbn:123" with
				// scheme "ISBN".
				element.ReplaceOrRemove(@"urn:" + identifier.Type + @":" + identifier.Value);
				metaElement.SetAttribute(@"scheme", kDefaultNamespace, identifier.Type.ToUpper());
				}
			}
		private static void InsertModifiedhDate(XmlElement element)
			{
			// Local time is converted to UTC so the literal Z in the format is correct.
			DateTime utcNow = DateTime.Now.ToUniversalTime();
			element.ReplaceOrRemove(utcNow.ToString(@"yyyy-MM-ddTHH:mm:ssZ"));
			}
		private static void InsertPublishDate(XmlElement element)
			{
			// Local calendar date only, with no time part.
			element.ReplaceOrRemove(DateTime.Now.ToString(@"yyyy-MM-dd"));
			}
		private void InsertTitle(XmlElement element)
			{
			string title = _pc.File.GetValueString(@"main.site-title");
			// Falls back to the file-as title when the site title is empty.
			if (string.IsNullOrEmpty(title))
				title = _pc.File.GetValueString(@"main.site-title-file-as");
			element.ReplaceOrRemove(title);
			}

		private void MakeManifest(XmlDocument doc, XmlNamespaceManager nsm)
			{
			XmlElement manifestElement = (XmlElement) doc.DocumentElement!.SelectSingleNode(@"//opf:manifest", nsm)!;
			AddItemsToManifest(manifestElement, gedPubPaths.BookFolder(@"OPS"));
			}
		private void AddItemsToManifest(XmlElement manifest, string folderPath)
			{
			// Files of a folder are added before its subfolders are visited, so the scan runs
			// depth first from the OPS folder.
			foreach (string file in Directory.EnumerateFiles(folderPath))
				{
				if (ExcludeFile(file))
					continue;
				string href = GetOpfHRef(file);
				// The package document is never listed in its own manifest.
				if (href.Equals(@"content.opf"))
					continue;
				string id = GetOpfId(href);
				string mediaType = GetOpfMediaType(file);
				// Files whose extensions are unrecognized get an empty media type, are logged by
				// GetOpfMediaType and are left out.
				if (!string.IsNullOrEmpty(mediaType))
					{
					XmlElement item = (XmlElement) manifest.AppendChild(manifest.OwnerDocument.CreateElement(@"item", kDefaultNamespace))!;
					item.SetAttribute(@"media-type", mediaType);
					item.SetAttribute(@"href", href);
					item.SetAttribute(@"id", id);
					// Only a nav.xhtml at the root of the scanned tree gets this id, because a
					// deeper path turns its slashes into hyphens.
					if (id.Equals("nav.xhtml"))
						item.SetAttribute(@"properties", @"nav");
					}
				}
			foreach (string folder in Directory.EnumerateDirectories(folderPath))
				{
				AddItemsToManifest(manifest, folder);
				}
			}
		private bool ExcludeFile(string filePath)
			{
			// In MOBI mode the cover page stays out of the manifest, matching MakeSpine, which
			// skips the cover chapter in that mode.
			return EPubFileMode == EPubFileMode.MOBI && filePath.Equals(coverFilePath);
			}
		private static string GetOpfMediaType(string file)
			{
			// The extension is lower-cased first, so ".JPG" maps to image/jpeg just as ".jpg"
			// does.
			string extension = Path.GetExtension(file).ToLower();
			switch (extension)
				{
				case @".xhtml":
				case @".htm":
				case @".html":
					return @"application/xhtml+xml";
				case @".jpg":
				case @".jpeg":
					return kMimeTypeJPG;
				case @".png":
					return kMimeTypePNG;
				case @".gif":
					return kMimeTypeGIF;
				case @".ncx":
					return kMimeTypeNCX;
				case @".css":
					return kMimeTypeCSS;
				case @".pdf":
					return kMimeTypePDF;
				case @".mp3":
					return kMimeTypeAudioMPEG;
				case @".wav":
					return kMimeTypeAudioWAV;
				case @".bmp":
					return kMimeTypeBMP;
				case @".tif":
				case @".tiff":
					return kMimeTypeTIFF;
				case @".txt":
					return kMimeTypeText;
				case @".mp4":
					return kMimeTypeMP4;
				case @".mpeg":
					return kMimeTypeVideoMPEG;
				case @".mov":
					return kMimeTypeQuicktime;
				case @".avi":
					return kMimeTypeAVI;
				case @".js":
					return kMimeTypeJS;
				}
			// The empty string tells AddItemsToManifest to skip the file.
			log.Error(@"Unrecognized extension '{0}' for '{1}'", extension.TrimStart('.'), file);
			return string.Empty;
			}
		private string GetOpfHRef(string file)
			{
			string result = file;
			int baseLength1 = basePath.Length + 1;
			result = result[baseLength1..];
			return result.Replace('\\', '/');
			}
		private static string GetOpfId(string href)
			{
			// need to replace the following characters in the href
			// - replace commas with hyphens
			href = href.Replace(',', '-');
			// - replace slashes with hyphens
			return href.Replace('/', '-');
			}

		private void MakeSpine(XmlDocument doc, XmlNamespaceManager nsm)
			{
			XmlElement spineElement = (XmlElement) doc.DocumentElement!.SelectSingleNode(@"//opf:spine", nsm)!;
			// The spine follows the order of the chapter collection; each chapter key decides how
			// many pages that chapter adds.
			foreach (IChapter chapter in outputContext.Chapters)
			{
				switch (chapter.Key)
				{
					case "item-chapter-cover": 
						if (EPubFileMode == EPubFileMode.MOBI)
							continue;
						AddChapterToSpine(spineElement, chapter);
						break;
					case "item-chapter-exhibits":
						AddChapterToSpine(spineElement, chapter);
						// The exhibits chapter page comes first, then every file in the chapter's
						// folder, then the pi pages from the user pages folder.
						AddPagesFromFolderToSpine(spineElement, chapter.Folder, @"*.*");
						AddPagesFromFolderToSpine(spineElement, GedSitePaths.UserPagesFolderName, @"pi*.*");
						break;
					case "item-chapter-name-index":
						// The index chapters add their numbered pages instead of a single chapter
						// page.
						AddNameIndexToSpine(spineElement, @"ni", outputContext.NameIndexLastPage);
						break;
					case "item-chapter-surname-index":
						AddNameIndexToSpine(spineElement, @"si", outputContext.SurnameIndexLastPage);
						break;
					case "item-chapter-sources":
						// Sources add only their pages, with no chapter page of their own.
						AddPagesFromFolderToSpine(spineElement, GedSitePaths.SourcePagesFolderName, @"*.*");
						break;
					case "item-chapter": 
						AddContentChapterToSpine(spineElement, chapter as Chapter);
						break;
					default:
						AddChapterToSpine(spineElement, chapter);
						break;
				}
			}
			// Without an exhibits chapter, the exhibit pages that other pages link to are read out of the reading order.
			if (outputContext.Chapters.GetChapter("item-chapter-exhibits") == null)
				AddPagesFromFolderToSpine(spineElement, GedSitePaths.ExhibitPagesFolderName, @"*.*", false);
		}
		private void AddNameIndexToSpine(XmlElement spine, string pagePrefix, int lastPage)
			{
			string indexPagesFolderPath = gedPubPaths.OutputFolder(GedSitePaths.UserPagesFolderName);
			if (!Directory.Exists(indexPagesFolderPath))
				return;

			// For example, prefix "ni" and lastPage 3 add ni1.xhtml, ni2.xhtml and ni3.xhtml. A
			// lastPage of 0 adds nothing, and the page files are not checked for existence.
			for (int i = 1; i <= lastPage; i++)
				{
				string pageFilePath = Path.Combine(indexPagesFolderPath, $@"{pagePrefix}{i.ToString("d0")}.xhtml");
				string href = GetOpfHRef(pageFilePath);
				AddItemRefToSpine(spine, href);
				}
			}
		private void AddPagesFromFolderToSpine(XmlElement spine, string folderName, string pattern, bool linear = true)
			{
			string pagesFolderPath = gedPubPaths.OutputFolder(folderName);
			if (!Directory.Exists(pagesFolderPath))
				return;

			foreach (string pageFilePath in Directory.EnumerateFiles(pagesFolderPath, pattern))
				{
				string href = GetOpfHRef(pageFilePath);
				XmlElement itemRef = AddItemRefToSpine(spine, href);
				// Non-linear entries stay reachable through links but are left out of the reading
				// order.
				if (!linear)
					itemRef.SetAttribute(@"linear", @"no");
				}
			}
		private void AddContentChapterToSpine(XmlElement spine, Chapter chapter)
			{
			foreach (int pageId in chapter.ChapterPageIds)
				{
				// Each page id of the chapter maps to a ch{id}.xhtml file in the user pages
				// folder.
				string chapterFilePath = _pc.Paths.OutputFile(GedSitePaths.UserPagesFolderName, PageIds.GetFileName(pageId));
				string href = GetOpfHRef(chapterFilePath);
				AddItemRefToSpine(spine, href);
				}
			}
		private void AddChapterToSpine(XmlElement spine, IChapter chapter)
			{
			string chapterFilePath = _pc.Paths.OutputFile(GedSitePaths.UserPagesFolderName, chapter.FileName);
			string href = GetOpfHRef(chapterFilePath);
			AddItemRefToSpine(spine, href);
			}
		private static XmlElement AddItemRefToSpine(XmlElement spine, string href)
			{
			// The element is returned so that AddPagesFromFolderToSpine can mark it non-linear.
			XmlElement itemRef = (XmlElement) spine.AppendChild(spine.OwnerDocument.CreateElement(@"itemref", kDefaultNamespace))!;
			string id = GetOpfId(href);
			itemRef.SetAttribute(@"idref", id);
			return itemRef;
			}

		private void MakeGuide(XmlDocument doc, XmlNamespaceManager nsm)
			{
			XmlElement guideElement = (XmlElement) doc.DocumentElement!.SelectSingleNode(@"//opf:guide", nsm)!;
			// The cover reference is added only in EPUB3 mode.
			if (EPubFileMode == EPubFileMode.EPUB3)
				AddGuideChapterByKey(guideElement, "item-chapter-cover", "cover");
			AddGuideChapterByKey(guideElement, "item-chapter-table-of-contents", "toc");
			// Only the first chapter that takes a chapter number is added, as the "text" start of
			// the book.
			foreach (IChapter chapter in outputContext.Chapters)
				{
				if (chapter is not Chapter _chapter || !_chapter.AssignChapterNumber)
					continue;
				AddGuideChapter(guideElement, chapter, "text");
				break;
				}
			}
		private void AddGuideChapterByKey(XmlElement guide, string key, string type)
			{
			IChapter? chapter = outputContext.Chapters.GetChapter(key);
			if (chapter != null)
				AddGuideItem(guide, chapter.GetHRef(), type, chapter.GetPlainTitle());
			}
		private static void AddGuideChapter(XmlElement guide, IChapter chapter, string type)
			{
			AddGuideItem(guide, chapter.GetHRef(), type, chapter.GetPlainTitle());
			}
		private static void AddGuideItem(XmlElement guide, string href, string type, string title)
			{
			XmlElement guideReferenceElement = (XmlElement) guide.AppendChild(guide.OwnerDocument.CreateElement(@"reference", kDefaultNamespace))!;
			guideReferenceElement.SetAttribute(@"href", href);
			guideReferenceElement.SetAttribute(@"type", type);
			guideReferenceElement.SetAttribute(@"title", title);
			}

		private static (string, string) GetSchemeAndParameter(XmlElement element)
			{
			(string scheme, string parameter, _) = element.GetAttribute(@"value").SplitAt(':');
			return (scheme, parameter);
			}

		private bool UpdateProgress()
			{
			// The increment is added before truncating and reporting, giving 20, 40, 60, 80 and
			// 100. On a pending cancel it sets Cancel and returns false so the caller stops.
			worker.ReportProgress((int)Math.Truncate(progress += progressIncrement));
			if (!worker.CancellationPending)
				return true;
			doWorkEventArgs.Cancel = true;
			return false;
			}
		}
	}
