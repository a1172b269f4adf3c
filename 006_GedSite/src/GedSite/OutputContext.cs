/*
 * OutputContext holds the shared state for one site build. Its constructor applies the language
 * strings files, reads settings from the property file and builds the helpers that later page code
 * reaches through its properties: links, anchors, dates, sources, exhibits, cultures, parsers and
 * the sentence formatter. After construction, InitializeChapters and SetPersonEntries are separate
 * calls that fill Chapters and PersonEntries. A stack of OptionalNameLink entries tracks the
 * current subject person and whether that person's name should be linked. A string property bag
 * and a case-insensitive counter of missing sentences run alongside; LogMissingSentences reports
 * the counter's contents.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using GedcomPublisher;
using GedSite.ExhibitHandlers;
using GedSite.Mapping;
using GedSite.Scripting;
using GedSite.Variables;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using CalnoVia.Xml;
using Counters = CalnoVia.Utility.Counters;
using ILogger = CalnoVia.Utility.ILogger;
using LogManager = CalnoVia.Utility.LogManager;
using Parser = CalnoVia.VariableFormatter.Parser;

namespace GedSite
{
    public sealed class OutputContext : IDateFormatterContext, ISubject
    {
        #region fields

        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        /// <summary>
        /// Read from sources.max-url-length and used only by LinkifyUrl to shorten the visible link
        /// text.
        /// </summary>
        private readonly int _maxSourceUrlLength;
        /// <summary>
        /// Keys are "label.role" built by SentenceMissing, compared ignoring case, so
        /// "Birth.Principal" and "birth.principal" add to one count.
        /// </summary>
        private readonly Counters _missingSentences;
        /// <summary>
        /// Values are plain strings; the bool overload of SetProperty stores "1" or "0", which
        /// GetPropertyBoolean reads back.
        /// </summary>
        private readonly Dictionary<string, string> _properties;
        /// <summary>
        /// The top entry holds the current subject and its link flag; the constructor pushes a base
        /// entry, so the stack is not empty unless that entry is popped.
        /// </summary>
        private readonly Stack<OptionalNameLink> _optionalNameLinks;
        /// <summary>
        /// True only when names.name-links is exactly "first-reference", an ordinal, case-sensitive
        /// comparison; each new OptionalNameLink receives it.
        /// </summary>
        private readonly bool _onlyFirstNameIsLink;

        #endregion

        #region constructor

        public OutputContext(PropertiesContext propertiesContext)
        {
            BuildDate = DateTime.Now;
            // A 14-digit stamp of year, month, day, hour, minute and second on a 24-hour clock,
            // taken from the same local time as BuildDate.
            BuildStamp = BuildDate.ToString("yyyyMMddHHmmss");
            log.Info("Initializing OutputContext");
            // Runs before any other setting is read into this object.
            ApplyStrings(propertiesContext);
            PropertiesContext = propertiesContext;
            _properties = new Dictionary<string, string>();
            string outputFolder = propertiesContext.Paths.OutputFolder();
            File = propertiesContext.File;
            PersonPageGroups = new PersonPageGroups(File.GetValueInt("page-sizes.people-per-page", false));
            _optionalNameLinks = new Stack<OptionalNameLink>();
            
            GedSiteTextCodes = new GedSiteTextCodes(this);
            EPubFileMode = EPubFileMode.EPUB3;
            PageKeys = new PageIds();
            PageAssignments = new PageAssignments();
            // PersonHRef receives this while the constructor is still running, so only members
            // assigned above this line are set at that point.
            PersonLink = new PersonHRef(this, outputFolder, PageAssignments);
            Anchors = new AnchorManager("gpa-");
            SourceLink = new SourceLink(this, true);
            CanonicalUrl = new CanonicalUrl(String.Empty);
            string nameLinksType = File.GetValueString("names.name-links");
            _onlyFirstNameIsLink = nameLinksType.Equals("first-reference");
            // Pushes the base entry with a null subject; without it, Subject, SubjectLink and
            // OptionalNameLink would call Peek on an empty stack and throw
            // InvalidOperationException.
            SubjectPush(null);
            Mixer = new EmitMixedContent(propertiesContext);
            PersonReferences = new PersonReferences();
            Date1FormatInformation = new DateInformationFromStrings(propertiesContext, false);
            Date2FormatInformation = new DateInformationFromStrings(propertiesContext, true);
            DateFormats = new GedSiteDateFormats(propertiesContext, Date1FormatInformation, Date2FormatInformation);
            // Both initializers read PropertiesContext, so they must come after it is assigned
            // above.
            InitializePersonFilter();
            InitializeFormatters();
            PronounSubstitutionEnabled = true;
            CurrentPersonPage = PersonGroupAndPage.NoPersonGroupAndPage;
            ShowCitations = File.GetValueBoolean("sources.show-citations", false);
            // Sources show only when citations, source numbers and sources are all enabled;
            // InitializeChapters can still turn this off later.
            ShowSources = ShowCitations && File.GetValueBoolean("sources.show-source-number", false) && File.GetValueBoolean("sources.show-sources", false);
            _maxSourceUrlLength = File.GetValueInt("sources.max-url-length", false);
            SourceTemplates = new SourceTemplates(this);
            SourceReferences = new SourceReferences();
            // SourceTemplates and this context share one SourceReferences instance.
            SourceTemplates.SourceReferences = SourceReferences;
            // The second argument is the folder that contains the path given in database.database.
            AlternateFolder = new AlternateFile(File.GetValueString("exhibits.alternate-folder"), Path.GetDirectoryName(File.GetValueString("database.database")));
            ExhibitsHandler = new GedPubExhibits(this);
            ExhibitReferences = new ExhibitReferences();
            EmbeddedExhibitsFirst = File.GetValueString("exhibits.embed-position").EqualsIgnoreCase("before-text");
            CaptionPreference = ImageExhibit.GetCaptionPreferenceFromKey(File.GetValueString("exhibits.caption-preference"));
            SiteCulture = GedSiteCulture.GetCulture(File.GetValueString("language.site-language"));
            // "use-site-language" reuses the SiteCulture object; any other value is looked up as
            // its own culture.
            SortCulture = (
                File.GetValueString("language.sort-language")
                    .Equals("use-site-language") ? SiteCulture : GedSiteCulture.GetCulture(File.GetValueString("language.sort-language")));
            _missingSentences = new Counters(StringComparer.OrdinalIgnoreCase);
            // Starts with NoPlaceLinks; the setter lets the map-link handler be replaced later.
            MapLinks = new NoPlaceLinks();
            NameIcons = new NameIcons(propertiesContext);
            CitationRepositories = CitationRepository.GetCitationRepositories(propertiesContext);
        }

        #endregion

        #region properties

        internal IAlternateFile AlternateFolder { get; private set; }

        internal AnchorManager Anchors { get; }

        internal Parser BaseParser { get; private set; }

        internal string BreakTag => "<br/>";

        public DateTime BuildDate { get; }

        public string BuildStamp { get; }

        public int CitationContextId { get; set; }

        internal CanonicalUrl CanonicalUrl { get; private set; }

        internal ImageCaptionPreference CaptionPreference { get; private set; }

        internal Chapters Chapters { get; private set; }

        internal CitationReferences CitationReferences { get; set; }

        internal string ContinuationVariable { get; private set; }

        /// <summary>
        /// Gets or sets a value that indicates what the current Person
        /// Page is.
        /// </summary>
        public PersonGroupAndPage CurrentPersonPage { get; set; }

        internal Dictionary<string, string> DataItems { get; set; }

        internal GedSiteDateFormats DateFormats { get; private set; }

        public IGenDateFormatInformation Date1FormatInformation { get; set; }

        public IGenDateFormatInformation Date2FormatInformation { get; set; }

        /// <summary>
        /// Returns the person-entry date format; it throws only if DateFormats is null, and the
        /// constructor assigns DateFormats.
        /// </summary>
        public GenDateFormat GenDateFormat
        {
            get
            {
                if (DateFormats == null)
                {
                    throw new InvalidOperationException("DateFormats is not initialized.");
                }
                return DateFormats.PersonEntryDate;
            }
        }

        internal bool EmbeddedExhibitsFirst { get; private set; }

        internal EPubFileMode EPubFileMode { get; set; }

        internal ExhibitReferences ExhibitReferences { get; private set; }

        internal GedExhibits ExhibitsHandler { get; set; }

        internal PropertyFile File { get; private set; }

        internal Formatter Formatter { get; private set; }

        internal GedSiteTextCodes GedSiteTextCodes { get; }

        internal Parser GlobalSentenceParser { get; set; }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool IsXHtml => true;

        internal Parser LocalSentenceParser { get; set; }

        internal IPlaceLinks MapLinks { get; set; }

        internal EmitMixedContent Mixer { get; private set; }

        internal NameIcons NameIcons { get; }

        internal List<CitationRepository> CitationRepositories { get; }

        internal int NameIndexLastPage { get; set; }

        internal bool NoPersonLinks { get; set; }

        /// <summary>
        /// Peek returns the top entry, so this reflects the most recent SubjectPush that has not
        /// been popped.
        /// </summary>
        internal OptionalNameLink OptionalNameLink => _optionalNameLinks.Peek();

        internal PageAssignments PageAssignments { get; }

        internal PageIds PageKeys { get; private set; }

        internal PageSets PageSets { get; set; }

        internal Parser Parser { get; set; }

        internal int PersonCount { get; set; }

        internal List<PersonEntry> PersonEntries { get; private set; }

        internal PersonFilter PersonFilter { get; private set; }

        internal int PersonIndex { get; set; }

        internal IPersonHRef PersonLink { get; private set; }

        internal PersonReferenceSource PersonLinkSource { get; set; }

        public PersonPageGroups PersonPageGroups { get; private set; }

        internal PersonReferences PersonReferences { get; private set; }

        internal bool PronounSubstitutionEnabled { get; set; }

        internal PropertiesContext PropertiesContext { get; private set; }

        internal bool ReplaceTagNewLines { get; set; }

        internal VariableDispatcher SentenceDispatcher { get; set; }

        internal SentenceItems SentenceItems { get; private set; }

        internal bool ShowCitations { get; set; }

        internal bool ShowSources { get; set; }

        internal CultureInfo SiteCulture { get; private set; }

        internal CultureInfo SortCulture { get; private set; }

        internal SourceLink SourceLink { get; private set; }

        internal SourceReferences SourceReferences { get; private set; }

        internal SourceTemplates SourceTemplates { get; private set; }

        /// <summary>
        /// Reads and writes only the top stack entry, so a pushed subject hides the previous one
        /// until SubjectPop.
        /// </summary>
        public Person Subject
        {
            get => _optionalNameLinks.Peek().Subject;
            set => _optionalNameLinks.Peek().Subject = value;
        }

        /// <summary>
        /// Pushes and pops must pair; popping the base entry from the constructor leaves nothing
        /// for Subject or SubjectLink to peek at.
        /// </summary>
        internal void SubjectPush(Person subject)
        {
            _optionalNameLinks.Push(new OptionalNameLink(_onlyFirstNameIsLink) { Subject = subject });
        }

        internal Person SubjectPop()
        {
            return _optionalNameLinks.Pop().Subject;
        }

        internal bool SubjectLink
        {
            get => _optionalNameLinks.Peek().SubjectShouldBeLinked;
            set => _optionalNameLinks.Peek().SubjectShouldBeLinked = value;
        }

        internal int SurnameIndexLastPage { get; set; }
        #endregion

        #region private methods

        /// <summary>
        /// Looks for strings files in the Languages folder under the application base directory and
        /// applies each file in the order GetPropertyFiles returns them.
        /// </summary>
        private static void ApplyStrings(PropertiesContext propertiesContext)
        {
            string siteLanguage = propertiesContext.File.GetValueString("language.site-language");
            string filesFolder = (Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Languages"));
            
            var stringsPreparer = new StringsFilePreparer(propertiesContext, siteLanguage, filesFolder);
            var propertyFiles = stringsPreparer.GetPropertyFiles();
            var propertyStrings = new PropertyStrings();
            for (int i = 0; i < propertyFiles.Count; i++)
            {
                string propertyFile = propertyFiles[i];
                log.Info($"Applying strings file '{propertyFile}'");
                propertyStrings.ApplyStringsFile(propertiesContext, propertyFile);
            }
        }

        /// <summary>
        /// Quotes a string for use in XPath. "abc" becomes 'abc'; O'Brien becomes "O'Brien"; a
        /// value with both quote kinds, such as a'b"c, becomes concat('a',"'",'b"c'). Null is
        /// treated as empty and gives ''.
        /// </summary>
        internal static string XPathLiteral(string value)
        {
            value = value ?? String.Empty;
            if (value.IndexOf('\'') == -1)
            {
                return $"'{value}'";
            }
            if (value.IndexOf('"') == -1)
            {
                return $"\"{value}\"";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        #endregion

        #region public methods

        /// <summary>
        /// Call after construction; ShowSources stays true only if the chapter
        /// "item-chapter-sources" exists.
        /// </summary>
        public void InitializeChapters()
        {
            Chapters = new Chapters(this);
            IChapter itemChapter = Chapters.GetChapter("item-chapter-sources");
            ShowSources = (ShowSources && (itemChapter != null));
        }

        internal void AddExhibit(ExhibitHandler handler, string pageHRef, IHasExhibits referrer)
        {
            this.ExhibitReferences.Add(new ExhibitReference(handler, pageHRef, referrer));
        }

        /// <summary>
        /// A page seen for the first time is registered as a source of type UnknownPage, keyed by
        /// file name. If the person ID is not in the database, no reference is added, but a newly
        /// created source stays registered.
        /// </summary>
        internal void AddPersonReferenceLink(Page page, int personId)
        {
            PersonReferenceSource source = PersonReferences.GetSource(page.FileName);
            if (source == null)
            {
                source = PersonReferences.AddSource(page.FileName, page.Title, PersonReferenceSourceType.UnknownPage);
            }
            Person person;
            if (Database.People.TryGetItem(personId, out person))
            {
                string rawUrl = Path.Combine(GedSitePaths.UserPagesFolderHRef, page.FileName);
                PersonReferences.AddReference(person, rawUrl, source);
            }
        }

        /// <summary>
        /// The finally block clears IsContinued on success and on failure, so a continuation flag
        /// never carries over to the next sentence. Errors are logged with the subject's ID and
        /// rethrown wrapped in FormatterException.
        /// </summary>
        internal void FormatSentence(List<IEmitter> items, StringBuilder sb)
        {
            try
            {
                Formatter.Format(SentenceDispatcher, items, sb);
            }
            catch (Exception exc)
            {
                string s = $"Error '{exc.Message}' formatting sentence for ID#{Subject.ID:N0}";
                log.Error(s);
                throw new FormatterException(s, exc);
            }
            finally
            {
                SentenceDispatcher.VariableContext.IsContinued = false;
            }
        }

        /// <summary>
        /// A name not present in DataItems yields an empty string instead of an exception.
        /// </summary>
        internal string GetDataItem(string name)
        {
            if (DataItems.TryGetValue(name, out string value))
            {
                return value;
            }
            return String.Empty;
        }

        /// <summary>
        /// Searches the whole document from ParentElement for a fixed-link item whose
        /// item.url-fixed child equals the url; XPathLiteral quotes the url so apostrophes don't
        /// break the query. Returns an empty string when nothing matches.
        /// </summary>
        internal string GetFixedLinkTitle(string url)
        {
            string title = string.Empty;
            var node = PropertiesContext.ParentElement.SelectSingleNode($"//p[@k='item-link-fixed' and p[@k='item.url-fixed' and @v={XPathLiteral(url)}]]");
            if (node != null)
            {
                title = File.GetValueString((XmlElement)node, "item.title");
            }
            return title;
        }

        /// <summary>
        /// Relative paths are joined to the input folder and normalized with GetFullPath; other
        /// paths are returned unchanged.
        /// </summary>
        internal string GetInputFilePath(string path)
        {
            if (path.IsRelativePath())
            {
                path = Path.GetFullPath(Path.Combine(PropertiesContext.Paths.InputFolder(), path));
            }
            return path;
        }

        /// <summary>
        /// Static, so it builds a new date context straight from the given PropertiesContext,
        /// independent of any instance's DateFormats.
        /// </summary>
        internal static DateFormatterContext GetDateFormatterContext(PropertiesContext pc)
        {
            return new DateFormatterContext(
                GedSiteDateFormats.GetDateFormat(pc, pc.ParentElement, "dates.person-entry-date-format"),
                new DateInformationFromStrings(pc, false),
                new DateInformationFromStrings(pc, true));
        }

        private void InitializeFormatters()
        {
            // False only when the source application is exactly "TMG Project".
            ReplaceTagNewLines = Database.SourceApplication != "TMG Project";
            Parser = new Parser();
            // BaseParser keeps the first Parser instance even if the Parser property is later
            // reassigned.
            BaseParser = Parser;
            GlobalSentenceParser = ParserFactory.GetParser(PropertiesContext.File, ParserContext.GlobalSentence, Database.SourceApplication);
            LocalSentenceParser = ParserFactory.GetParser(PropertiesContext.File, ParserContext.LocalSentence, Database.SourceApplication);
            // The factory result is cast, so a dispatcher of any other type throws
            // InvalidCastException here.
            SentenceDispatcher = (VariableDispatcher)ParserFactory.GetDispatcher(this, ParserContext.GlobalSentence, Database.SourceApplication);
            ContinuationVariable = ParserFactory.GetContinuationVariable(Database.SourceApplication);
            string sentenceLanguage = PropertiesContext.File.GetValueString("language.sentence-language");
            Formatter = new Formatter(PunctuationHandlerFactory.GetHandler(sentenceLanguage));
            SentenceItems = new SentenceItems(this);
        }

        /// <summary>
        /// Returns the first entry in list order that passes the filter, or null if none do;
        /// PersonEntries is filled by SetPersonEntries.
        /// </summary>
        internal PersonEntry GetPersonEntry(Func<PersonEntry,bool> filter)
        {
            foreach (var pe in PersonEntries)
            {
                if (filter(pe))
                {
                    return pe;
                }
            }
            return null;
        }

        internal string GetProperty(string name)
        {
            if (_properties.TryGetValue(name, out string value))
            {
                return value;
            }
            return String.Empty;
        }

        /// <summary>
        /// Only the stored value "1" counts as true; a missing name reads as empty and gives false.
        /// </summary>
        internal bool GetPropertyBoolean(string name) => GetProperty(name) == "1";
        /// <summary>
        /// A missing role is counted as a missing sentence for the tag label and participant role,
        /// and null is still returned to the caller.
        /// </summary>
        internal Role GetRole(Tag tag, Participant participant)
        {
            Role role = tag.TagType.GetRoleByParticipant(participant);
            if (role == null)
            {
                SentenceMissing(tag.TagType.Label, participant.Role);
            }
            return role;
        }

        private void InitializePersonFilter()
        {
            PersonFilterInitializer initializer = new PersonFilterInitializer(PropertiesContext);
            PersonFilter = new PersonFilter(initializer);
        }

        /// <summary>
        /// The href keeps the full url; only the visible text is shortened to _maxSourceUrlLength.
        /// </summary>
        internal string LinkifyUrl(string url)
        {
            return $"<a href=\"{url}\">{CalnoVia.Html.Extensions.ShortenUrl(url, _maxSourceUrlLength)}</a>";
        }

        /// <summary>
        /// Each distinct key is logged once with its count, sorted by key in ascending order.
        /// </summary>
        internal void LogMissingSentences()
        {
            var al = _missingSentences.ToList();
            al.Sort(Counters.KeyCompareAscending);
            foreach (var item in al)
            {
                log.Warn("Sentence missing for {0} ({1})", item.Key, item.Value);
            }
        }

        /// <summary>
        /// Null or empty text is returned as is; otherwise line breaks become BreakTag before the
        /// dispatcher's text handler formats the result.
        /// </summary>
        internal string PrepareText(string text)
        {
            if (!String.IsNullOrEmpty(text))
            {
                text = text.TextToHtml(BreakTag);
                text = SentenceDispatcher.TextHandler.Format(SentenceDispatcher, text);
            }
            return text;
        }

        /// <summary>
        /// Only text containing '[' is processed. Newlines are removed when the text holds '&lt;'
        /// and line-management HTML, so the HTML, not the raw newlines, controls line breaks.
        /// </summary>
        internal string ResolveTextCodes(string text)
        {
            if (text.IndexOf('[') != -1)
            {
                if (text.IndexOf('<') != -1 && text.HasLineManagementHtml())
                {
                    text = text.Replace(Environment.NewLine, "");
                }
                text = GedSiteTextCodes.Replace(text, true);
            }
            return text;
        }

        /// <summary>
        /// Same as the single-argument overload, except the caller states whether the text has HTML
        /// instead of the method checking for '&lt;'.
        /// </summary>
        internal string ResolveTextCodes(string text, bool hasHtml)
        {
            if (text.IndexOf('[') != -1)
            {
                if (hasHtml && text.HasLineManagementHtml())
                {
                    text = text.Replace(Environment.NewLine, "");
                }
                text = GedSiteTextCodes.Replace(text, true);
            }
            return text;
        }

        /// <summary>
        /// Each enabled item gets a number starting at 1, in document order; disabled items are
        /// skipped without using a number. ParentElement points at each item while its entry is
        /// built, and the finally block restores it and still assigns the entries built so far if
        /// an exception stops the loop.
        /// </summary>
        public void SetPersonEntries()
        {
            var pes = new List<PersonEntry>();
            var parent = PropertiesContext.ParentElement;
            try
            {
                var pef = PersonEntryFactory.GetFactory();
                var nodes = PropertiesContext.File.GetValueElement("person-entry.pe-items").GetNodeList("p");
                int i = 0;
                foreach (XmlElement node in nodes)
                {
                    if (PropertiesContext.File.GetValueBoolean(node, "item.enabled"))
                    {
                        PropertiesContext.ParentElement = node;
                        var pe = pef.NewPersonEntry(this, node, ++i);
                        pes.Add(pe);
                    }
                }
            }
            finally
            {
                PropertiesContext.ParentElement = parent;
                PersonEntries = pes;
            }
        }

        /// <summary>
        /// The key joins label and role with a dot, so "Birth" and "Principal" count under
        /// "Birth.Principal".
        /// </summary>
        internal void SentenceMissing(string label, string role)
        {
            _missingSentences.Inc(label + "." + role);
        }

        internal void SetProperty(string name, string value) => _properties[name] = value;

        internal void SetProperty(string name, bool value) => _properties[name] = (value ? "1" : "0");

        #endregion
    }
}
