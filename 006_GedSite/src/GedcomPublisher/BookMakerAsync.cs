/*
 * Builds the book on a background worker in two passes over one shared OutputContext. The
 * constructor copies the settings, loads the theme, reads the enabled data items and sets static
 * citation formatting. DoWork then marks which people stay, prepares chapters and page sets,
 * copies fixed, script, CSS and user files, and writes chapters, the name index and source pages
 * once. A MOBI pass writes the stylesheet, nav, NCX, OPF and the packed file; an EPUB3 pass
 * rewrites the stylesheet, adds variable chapters and repeats the packaging files. Criteria are
 * reset before and after the run.
 */
namespace GedcomPublisher
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using GedSite;
    using GedSite.UserItems;
    using CalnoVia.Genealogy;
    using CalnoVia.Genealogy.Criteria;
    using CalnoVia.Html;
    using CalnoVia.Properties;
    using CalnoVia.Utility;
    using CalnoVia.Windows;
    using Variables = GedSite.Variables;

    internal sealed class BookMakerAsync : IFormProgressTask, IDisposable
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
        private delegate void SubTask(BackgroundWorker worker, DoWorkEventArgs e);
        public event RunWorkerCompletedEventHandler WorkCompleted;
        private readonly Control owner;
        private readonly PropertiesContext _pc;
        private readonly FileCopier fileCopier;
        private readonly GedPubPaths gedPubPaths;
        private readonly OutputContext outputContext;
        private readonly GedSiteTheme siteTheme;
        private FormProgress progressForm;
        private BackgroundWorker backgroundWorker;
        private DoWorkEventArgs doWorkEventArgs;
        private bool _disposedValue;
        /// <summary>
        /// Holds the maker from the latest packaging pass so Dispose can release it; the style
        /// maker field works the same way.
        /// </summary>
        private EPubFileMakerAsync _ePubMaker;
        private StyleMakerAsync _styleMaker;
        private string richTextClasses;

        public BookMakerAsync(Control owner, PropertiesContext propertiesContext)
        {
            log.Info("Initializing background task");
            // Criteria are cleared here and again in RunWorkerCompleted, so no filter state from
            // an earlier run carries into this one.
            Database.ResetCriteria();

            this.owner = owner;
            // The settings are shallow-copied and given the File returned by Clone in place of the
            // one the caller holds, so this run reads and changes that File.
            _pc = propertiesContext.ShallowCopy();
            _pc.File = _pc.File.Clone();

            this.fileCopier = new FileCopier(_pc);
            this.gedPubPaths = propertiesContext.Paths as GedPubPaths;

            this.siteTheme = new GedSiteTheme(_pc);
            this.siteTheme.Load(false);
            UserItemFactory.GetFactory().Reset();

            this.outputContext = new OutputContext(_pc)
            {
                DataItems = GetDataItems()
            };

            this.outputContext.MapLinks = new Mapping.PlaceLinks(this.outputContext);

            this.SetSourceTextHandler(owner as FormMain);
            this.SetCitationReferenceFormat();
        }

        public string RichTextClasses
        {
            get { return richTextClasses; }
            internal set { richTextClasses = value; }
        }

        public object GetProgressForm
        {
            get { return progressForm; }
        }

        /// <summary>
        /// Collects every enabled item-data entry as a map from its title to its text-only value.
        /// The XPath //p finds p elements at any depth. Keys compare without regard to case, so Add
        /// throws ArgumentException if two enabled items share a title such as "Author" and
        /// "author".
        /// </summary>
        private Dictionary<string, string> GetDataItems()
        {
            Dictionary<string, string> dataItems = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (XmlElement elementP in _pc.File.DocumentElement.SelectNodes("//p"))
            {
                if (elementP.GetAttribute("k").Equals("item-data"))
                {
                    if (_pc.File.GetValueBoolean(elementP, "item.enabled", false))
                    {
                        string titleKey = _pc.File.GetValueString(elementP, "item.title");
                        string value = _pc.File.GetValueString(elementP, "item.text-only");
                        dataItems.Add(titleKey, value);
                    }
                }
            }
            return dataItems;
        }

        /// <summary>
        /// Sets static properties on PersonEntryCitation, so they hold for every citation written
        /// afterwards in this process. In CitationLinkFormat, {0} is the link target and {1} the
        /// shown text: with linked references a citation becomes &lt;a
        /// href="#id"&gt;text&lt;/a&gt;, and otherwise it is just the text. References are wrapped
        /// in sup tags, or else in escaped angle brackets that display as &lt; and &gt;.
        /// </summary>
        private void SetCitationReferenceFormat()
        {
            PersonEntryCitation.ReferenceSeparator = ", ";
            if (_pc.File.GetValueBoolean("sources.use-linked-references", false))
            {
                PersonEntryCitation.CitationLinkFormat = "<a href=\"#{0}\">{1}</a>";
            }
            else
            {
                PersonEntryCitation.CitationLinkFormat = "{1}";
            }

            if (_pc.File.GetValueBoolean("sources.use-superscript-references", false))
            {
                PersonEntryCitation.ReferencesOpen = "<sup>";
                PersonEntryCitation.ReferencesClose = "</sup>";
            }
            else
            {
                PersonEntryCitation.ReferencesOpen = "&lt;";
                PersonEntryCitation.ReferencesClose = "&gt;";
            }
        }

        private void SetSourceTextHandler(FormMain formMain)
        {
            if (formMain.TmgSourceTextHandler != null)
            {
                formMain.TmgSourceTextHandler.Dispatcher = Variables.ParserFactory.GetDispatcher(outputContext, Variables.ParserContext.TagText, Database.SourceApplication);
            }
        }

        public void Run()
        {
            // The cancel button label and the window title come from localized names looked up by
            // key.
            this.progressForm = new FormProgress(this.owner, _pc.GetName("ui.button-cancel")) { Title = ApplicationInformation.ApplicationName + " " + _pc.GetName("ui.make-site-progress-title"), AllowCancel = true };
            this.progressForm.ShowAndStart(this);
        }

        /// <summary>
        /// Runs on the background worker. The worker and its event arguments are kept in fields so
        /// that RunSubTask can check cancellation and pass them on to each step.
        /// </summary>
        public void DoWork(object sender, DoWorkEventArgs e)
        {
            this.backgroundWorker = sender as BackgroundWorker;
            this.doWorkEventArgs = e;

            // Without loaded properties, the overload below keeps only a handful of people and
            // applies no criteria filter.
            if (ApplicationInformation.PropertiesLoaded)
            {
                this.FilterPeople();
            }
            else
            {
                this.FilterPeople(false);
            }

            // Chapters are initialized only after filtering, and inclusion and participant labels
            // are settled before PageSets is created.
            this.outputContext.InitializeChapters();

            this.SetIncludedByPageKey();
            this.SetParticipantLabels();

            this.outputContext.PageSets = new PageSets(outputContext, _pc);

            // First pass: every step from here up to MakeEPubFile runs in MOBI mode, which each
            // maker either reads from OutputContext or is handed directly.
            this.outputContext.EPubFileMode = EPubFileMode.MOBI;

            // These four steps run even if cancel has been pressed, because they do not go through
            // RunSubTask.
            this.CreateDirectories();
            this.CopyStaticFiles();
            this.CopyScriptFiles();
            this.CopyCssFolderFiles();
            this.RunSubTask(this.CopyInputFolderContent);
            this.RunSubTask(this.MakeChapters);
            this.RunSubTask(this.MakeNameIndex);
            this.RunSubTask(this.MakeSourcePages);
            // Empty folders must be removed before RemoveEmptyChapters runs, because it treats a
            // missing chapter folder as an empty chapter.
            this.RunSubTask(this.RemoveEmptyFolders);
            this.RunSubTask(this.RemoveEmptyChapters);
            this.RunSubTask(this.MakeSiteCssFile);

            this.RunSubTask(this.MakeNav);
            this.RunSubTask(this.MakeNcx);
            this.RunSubTask(this.MakeOpf);
            this.RunSubTask(this.MakeEPubFile);

            // Second pass: the chapters, name index and source pages from the first pass are
            // reused. Only the stylesheet, the variable chapters and the packaging files are
            // written again, this time for EPUB3.
            this.outputContext.EPubFileMode = EPubFileMode.EPUB3;

            this.RunSubTask(this.MakeSiteCssFile);

            this.RunSubTask(this.MakeVariableChapters);

            this.RunSubTask(this.MakeNav);
            this.RunSubTask(this.MakeNcx);
            this.RunSubTask(this.MakeOpf);
            this.RunSubTask(this.MakeEPubFile);

            progressForm.Message = String.Empty;
        }

        /// <summary>
        /// A person still at Default who has no assigned page is moved to Yes, the same state the
        /// filter gives to people it turns away. People already at Yes are left untouched.
        /// </summary>
        private void SetIncludedByPageKey()
        {
            foreach (Person person in Database.People)
            {
                if ((person.Included == PersonIncluded.Default) && !this.outputContext.PageAssignments.PageAssigned(person.ID))
                {
                    person.Included = PersonIncluded.Yes;
                }
            }
        }

        /// <summary>
        /// Sets participant labels on every tag of each person who has an assigned page, so those
        /// labels are in place before the chapters are written.
        /// </summary>
        private void SetParticipantLabels()
        {
            foreach (Person person in Database.People)
            {
                if (this.outputContext.PageAssignments.PageAssigned(person.ID))
                {
                    foreach (Tag tag in person.Tags)
                    {
                        tag.Participants.SetLabels(tag);
                    }
                }
            }
        }

        /// <summary>
        /// Looks only one level down in the output folder, so nested empty folders are not removed.
        /// Paths are gathered first so that no folder is deleted while the directory enumeration is
        /// still running.
        /// </summary>
        private void RemoveEmptyFolders(BackgroundWorker worker, DoWorkEventArgs e)
        {
            var folderPaths = Directory.EnumerateDirectories(gedPubPaths.OutputFolder());
            List<string> emptyFolderPaths = new List<string>();
            foreach (string folderPath in folderPaths)
            {
                if (IsDirectoryEmpty(folderPath))
                {
                    emptyFolderPaths.Add(folderPath);
                }
            }
            foreach (string path in emptyFolderPaths)
            {
                Directory.Delete(path);
            }
        }

        /// <summary>
        /// A chapter that sets RemoveIfFolderEmpty is dropped when its output folder does not
        /// exist, after RemoveChapter is called on it with the context. Removal is deferred to a
        /// second loop so the chapter collection is not changed inside the foreach.
        /// </summary>
        private void RemoveEmptyChapters(BackgroundWorker worker, DoWorkEventArgs e)
        {
            List<IChapter> chaptersToRemove = new List<IChapter>();
            foreach (IChapter chapter in outputContext.Chapters)
            {
                if (chapter.RemoveIfFolderEmpty)
                {
                    if (!Directory.Exists(gedPubPaths.OutputFolder(chapter.Folder)))
                    {
                        chapter.RemoveChapter(outputContext);
                        chaptersToRemove.Add(chapter);
                    }
                }
            }
            foreach (IChapter chapter in chaptersToRemove)
            {
                outputContext.Chapters.Remove(chapter);
            }
        }

        /// <summary>
        /// Returns true for a folder with no files and no subfolders; Any stops after the first
        /// entry it finds.
        /// </summary>
        private static bool IsDirectoryEmpty(string path)
        {
            return !Directory.EnumerateFileSystemEntries(path).Any();
        }

        private void CreateDirectories()
        {
            Directory.CreateDirectory(_pc.Paths.OutputFolder(GedSitePaths.StylesFolderName));
            Directory.CreateDirectory(_pc.Paths.OutputFolder(GedSitePaths.UserPagesFolderName));
        }

        /// <summary>
        /// Skips the step when cancellation is pending; a step that is already running is not
        /// interrupted here.
        /// </summary>
        private void RunSubTask(SubTask subTask)
        {
            if (!this.backgroundWorker.CancellationPending)
            {
                subTask(this.backgroundWorker, this.doWorkEventArgs);
            }
        }

        /// <summary>
        /// Copies mimetype into the book root and container.xml into META-INF, the two fixed files
        /// an EPUB container needs. Existing copies are overwritten.
        /// </summary>
        private void CopyStaticFiles()
        {
            string templateFolder = Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Templates");
            File.Copy(Path.Combine(templateFolder, "mimetype"), gedPubPaths.BookFile("mimetype"), true);
            Directory.CreateDirectory(gedPubPaths.BookFolder("META-INF"));
            File.Copy(Path.Combine(templateFolder, "container.xml"), gedPubPaths.BookFile("META-INF", "container.xml"), true);
        }

        /// <summary>
        /// Each script is passed through Mixer.EmitContent into an HtmlBuilder set to the output's
        /// XHTML mode, and the result is written under the same file name. When EmitContent returns
        /// false, the output takes the source file's write time, so its timestamp matches the
        /// source.
        /// </summary>
        private void CopyScriptFiles()
        {
            string outputFolderPath = _pc.Paths.OutputFolder(GedSitePaths.JavascriptFolderName);
            foreach (string folderPath in _pc.FolderSet.GetSubFolders("Javascript", false))
            {
                foreach (string inputFilePath in Directory.EnumerateFiles(folderPath))
                {
                    DateTime scriptTime = File.GetLastWriteTimeUtc(inputFilePath);
                    var s = File.ReadAllText(inputFilePath);
                    HtmlBuilder hb = new HtmlBuilder{IsXHtml = this.outputContext.IsXHtml};
                    var b = this.outputContext.Mixer.EmitContent(hb, s, inputFilePath);
                    string outputFilePath = Path.Combine(outputFolderPath, Path.GetFileName(inputFilePath));
                    File.WriteAllText(outputFilePath, hb.ToString());
                    if (!b)
                    {
                        File.SetLastWriteTimeUtc(outputFilePath, scriptTime);
                    }
                }
            }
        }

        /// <summary>
        /// Copies only files whose extension is not exactly ".css", such as images; the stylesheet
        /// itself is written by MakeSiteCssFile. The extension test is case-sensitive, so a file
        /// ending in ".CSS" is copied too.
        /// </summary>
        private void CopyCssFolderFiles()
        {
            log.Info("Copying CSS folder files");
            string outputFolderPath = _pc.Paths.OutputFolder(GedSitePaths.StylesFolderName);
            foreach (string inputFilePath in Directory.EnumerateFiles(Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "CSS")))
            {
                if (Path.GetExtension(inputFilePath) != ".css")
                {
                    this.fileCopier.Copy(inputFilePath, outputFolderPath, true);
                }
            }
        }

        /// <summary>
        /// Marks who goes into the book. Default means kept and counted in PersonCount. Yes is set
        /// for living people when the living are excluded, and for anyone the criteria filter
        /// rejects. For example, with exclusion of the living turned on, a living person who passes
        /// the filter still ends up at Yes and is not counted. Limited is set separately, from
        /// living status and the limit-details setting.
        /// </summary>
        private void FilterPeople()
        {
            CriteriaTerm filter = this.GetPersonFilter();
            bool excludeLiving = _pc.File.GetValueBoolean("people.exclude-living", false);
            bool limitDetailsForLiving = _pc.File.GetValueBoolean("people.limit-details", false);

            foreach (Person person in Database.People)
            {
                // SeqNo is cleared for everyone so that numbering left from a previous run does
                // not remain.
                person.Attributes["SeqNo"] = "";

                // Resetting to Default first means the choices from an earlier run do not stick.
                person.Included = PersonIncluded.Default;

                if (excludeLiving && person.Living)
                {
                    person.Included = PersonIncluded.Yes;
                }

                if (person.Included == PersonIncluded.Default)
                {
                    if (!filter.Evaluate(person))
                    {
                        person.Included = PersonIncluded.Yes;
                    }
                }

                if (person.Included == PersonIncluded.Default)
                {
                    outputContext.PersonCount++;
                }

                person.Limited = (person.Living && limitDetailsForLiving) ? PersonLimited.Yes : PersonLimited.Default;
            }
        }

        /// <summary>
        /// Used when properties are not loaded. No criteria filter is applied, and only the first
        /// ten people still at Default, in database order, stay; from the eleventh on they are set
        /// to Yes. Included is not reset here, so a person already at Yes stays out and does not
        /// use up one of the ten places.
        /// </summary>
        private void FilterPeople(bool v)
        {
            bool excludeLiving = _pc.File.GetValueBoolean("people.exclude-living", false);
            bool limitDetailsForLiving = _pc.File.GetValueBoolean("people.limit-details", false);
            int count = 0;
            foreach (Person person in Database.People)
            {
                person.Attributes["SeqNo"] = "";

                if (excludeLiving && person.Living)
                {
                    person.Included = PersonIncluded.Yes;
                }

                if (person.Included == PersonIncluded.Default)
                {
                    // count++ yields the old value, so counts 0 through 9 pass and ten people
                    // stay.
                    person.Included = (count++ < 10) ? PersonIncluded.Default : PersonIncluded.Yes;
                }

                if (person.Included == PersonIncluded.Default)
                {
                    outputContext.PersonCount++;
                }

                person.Limited = (person.Living && limitDetailsForLiving) ? PersonLimited.Yes : PersonLimited.Default;
            }
        }

        /// <summary>
        /// The criteria-tree element under the settings' parent element is turned into a single
        /// filter term by CriteriaTree.
        /// </summary>
        private CriteriaTerm GetPersonFilter()
        {
            XmlElement utilityBeltElement = _pc.File.GetValueElement(_pc.ParentElement, "criteria-tree");
            return CriteriaTree.GetFilter(_pc, utilityBeltElement);
        }

        /// <summary>
        /// A new style maker is made for each pass. It is told to write only styles and is given
        /// the current file mode, so the MOBI and EPUB3 stylesheets can differ.
        /// </summary>
        private void MakeSiteCssFile(BackgroundWorker worker, DoWorkEventArgs e)
        {
            this.progressForm.Message = _pc.GetName("ui.making-css");
            this._styleMaker?.Dispose();
            this._styleMaker = new StyleMakerAsync(this.owner, this._pc, this.siteTheme) { OnlyMakeStyles = true, RichTextClasses  = this.RichTextClasses };
            this._styleMaker.EPubFileMode = this.outputContext.EPubFileMode;
            this._styleMaker.DoWork(worker, e);
        }

        private void CopyInputFolderContent(BackgroundWorker worker, DoWorkEventArgs e)
        {
            this.progressForm.Message = _pc.GetName("ui.copying-input-folder-contents");
            UserContentCopierAsync userContentCopier = new UserContentCopierAsync(_pc);
            userContentCopier.DoWork(worker, e);
        }

        private void MakeChapters(BackgroundWorker worker, DoWorkEventArgs e)
        {
            this.progressForm.Message = this.GetMessageWithFileMode("ui.making-chapters");
            ChaptersMakerAsync makeChapters = new ChaptersMakerAsync(this.outputContext);
            makeChapters.DoWork(worker, e);
        }

        private void MakeVariableChapters(BackgroundWorker worker, DoWorkEventArgs e)
        {
            this.progressForm.Message = this.GetMessageWithFileMode("ui.making-chapters");
            VariableChaptersMakerAsync makeChapters = new VariableChaptersMakerAsync(this.outputContext);
            makeChapters.DoWork(worker, e);

        }
        private void MakeEPubFile(BackgroundWorker worker, DoWorkEventArgs e)
        {
            this.progressForm.Message = this.GetMessageWithFileMode("ui.making-epub-file");
            this._ePubMaker?.Dispose();
            this._ePubMaker = new EPubFileMakerAsync(owner, this.outputContext.PropertiesContext);
            this._ePubMaker.EPubFileMode = this.outputContext.EPubFileMode;
            this._ePubMaker.DoWork(worker, e);
        }

        private void MakeOpf(BackgroundWorker worker, DoWorkEventArgs e)
        {
            this.progressForm.Message = this.GetMessageWithFileMode("ui.making-opf-file");
            OpfMakerAsync makeOpf = new OpfMakerAsync(this.outputContext);
            makeOpf.EPubFileMode = this.outputContext.EPubFileMode;
            makeOpf.DoWork(worker, e);
        }

        private void MakeNav(BackgroundWorker worker, DoWorkEventArgs e)
        {
            this.progressForm.Message = this.GetMessageWithFileMode("ui.making-ncx-file");
            NavMakerAsync makeNav = new NavMakerAsync(this.outputContext);
            makeNav.EPubFileMode = this.outputContext.EPubFileMode;
            makeNav.DoWork(worker, e);
        }

        private void MakeNcx(BackgroundWorker worker, DoWorkEventArgs e)
        {
            this.progressForm.Message = this.GetMessageWithFileMode("ui.making-ncx-file");
            NcxMakerAsync makeNcx = new NcxMakerAsync(this.outputContext);
            makeNcx.EPubFileMode = this.outputContext.EPubFileMode;
            makeNcx.DoWork(worker, e);
        }

        /// <summary>
        /// Fills the message's placeholder with " (MOBI)" in the first pass and an empty string in
        /// the second. For example, a name such as "Making chapters{0}" reads "Making chapters
        /// (MOBI)" and then "Making chapters".
        /// </summary>
        private string GetMessageWithFileMode(string messageKey)
        {
            return string.Format(_pc.GetName(messageKey), (this.outputContext.EPubFileMode == EPubFileMode.MOBI) ? " (MOBI)" : "");
        }
        /// <summary>
        /// Needs both the surname index chapter and the name index chapter. If either one is
        /// missing, no index is written and no message is shown.
        /// </summary>
        private void MakeNameIndex(BackgroundWorker worker, DoWorkEventArgs e)
        {
            IChapter indexChapter = this.outputContext.Chapters.GetChapter("item-chapter-surname-index");
            IChapter namesIndexChapter = this.outputContext.Chapters.GetChapter("item-chapter-name-index");

            if ((namesIndexChapter == null) || (indexChapter == null))
            {
                return;
            }

            NameIndexOptions nameIndexOptions = new NameIndexOptions(this._pc, this._pc.File.DocumentElement, GedSitePaths.NameIndexFolderName, string.Empty);

            NameIndexMakerAsync makeNamesIndex = new NameIndexMakerAsync(this.outputContext, indexChapter, namesIndexChapter, nameIndexOptions);
            makeNamesIndex.DoWork(worker, e);
        }

        /// <summary>
        /// Skipped when sources are hidden or the source reference list is empty.
        /// </summary>
        private void MakeSourcePages(BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (this.outputContext.ShowSources && this.outputContext.SourceReferences.Count > 0)
            {
                this.progressForm.Message = _pc.GetName("ui.making-source-pages");
                SourcePageMakerAsync makeSource = new SourcePageMakerAsync(this.outputContext);
                makeSource.DoWork(worker, e);
            }
        }

        /// <summary>
        /// Logs missing sentences and raises WorkCompleted, then clears criteria so the shared
        /// database is left without this run's filter. Listeners therefore run before that reset.
        /// </summary>
        public void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            outputContext.LogMissingSentences();
            WorkCompleted?.Invoke(this, e);

            Database.ResetCriteria();
        }

        /// <summary>
        /// Follows the standard dispose pattern: the flag makes repeat calls do nothing, and only
        /// the disposing path touches the progress form and the makers.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this._disposedValue)
            {
                if (disposing)
                {
                    this.progressForm?.Dispose();
                    this._ePubMaker?.Dispose();
                    this._styleMaker?.Dispose();
                }
                this._disposedValue = true;
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
