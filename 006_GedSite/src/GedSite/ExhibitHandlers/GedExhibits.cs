/*
 * Decides which exhibits of a family, person, tag, citation, source or place appear on a page, and
 * emits their HTML by handing each one to an ExhibitHandlerDispatcher. The constructor loads a
 * page-mode table from the property file, keyed by exhibit type and parent kind. GetExhibitPage
 * consults that table whenever an exhibit carries no mode of its own. The public Add methods
 * filter and sort a parent's exhibits, then call AddHtml or AddHtmlByOption, which make one pass
 * per requested mode and wrap the link icons of a pass in a single element. A case-insensitive map
 * of copied files lets overlapping exhibit sets reuse an output file that was already written.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Utility;

namespace GedSite.ExhibitHandlers
{
    internal class GedExhibits
    {
        // [exhibit type][page option]
        private ExhibitPage[,] _exhibitPageOptions;

        private readonly OutputContext _oc;
        private readonly PersonFilter _personFilter;
        private readonly ExhibitHandlerDispatcher _dispatcher;
        /// <summary>
        /// Maps an input path to its output name; keys compare ignoring case, so two paths that
        /// differ only in case count as one file.
        /// </summary>
        private readonly Dictionary<string, string> _filesCopied;
        /// <summary>
        /// When set, IncludeExhibit keeps only exhibits whose file was found through the alternate
        /// folder.
        /// </summary>
        protected readonly bool _alternateOnly;
        /// <summary>
        /// Folder searched for the saved file of an online exhibit; see AddHtmlByOption.
        /// </summary>
        private readonly string _mediaFolder;

        ///////////////////////////////////////////////////////////////////////////

        public GedExhibits(OutputContext outputContext)
        {
            _oc = outputContext;
            _personFilter = outputContext.PersonFilter;
            // LoadOptions reads the property file through _oc, so _oc must be assigned before this
            // call.
            LoadOptions();
            _dispatcher = new ExhibitHandlerDispatcher(outputContext);
            _filesCopied = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            _alternateOnly = _oc.PropertiesContext.File.GetValueBoolean("exhibits.alternate-folder-only");
            _mediaFolder = _oc.PropertiesContext.File.GetValueString("exhibits.media-folder");
        }

        ////////////////////////////////////////////////////////////////////////
        // These manage when overlapping exhibit sets copy the same file.

        public bool IsFileCopied(string inputPath, out string outputName)
        {
            // On a miss, outputName is set to an empty string rather than left null, so callers
            // always get a string.
            if (_filesCopied.TryGetValue(inputPath, out outputName))
                return true;
            outputName = string.Empty;
            return false;
        }

        /// <summary>
        /// Dictionary.Add throws on a path that is already recorded (ignoring case), so call this
        /// only after IsFileCopied returned false for the same path.
        /// </summary>
        public void FileCopied(string inputFile, string outputFile)
        {
            _filesCopied.Add(inputFile, outputFile);
        }

        ////////////////////////////////////////////////////////////////////////
        // Options.

        private void LoadOptions()
        {
            // The table is sized from the count of enum names and indexed by the cast enum value,
            // which requires both enums to number their members from zero without gaps. Rows and
            // columns for Unknown are never read from the file and keep the enum's zero value.
            int typeCount = Enum.GetNames(typeof(ExhibitType)).Length;
            int parentCount = Enum.GetNames(typeof(ExhibitParent)).Length;
            _exhibitPageOptions = new ExhibitPage[typeCount, parentCount];
            foreach (ExhibitType type in Enum.GetValues(typeof(ExhibitType)))
                foreach (ExhibitParent parent in Enum.GetValues(typeof(ExhibitParent)))
                    if (type != ExhibitType.Unknown && parent != ExhibitParent.Unknown)
                        SetOption(type, parent);
        }

        private void SetOption(ExhibitType type, ExhibitParent parent)
        {
            var key = GetPageOptionKey(type, parent);
            var value = GetPageOptionValue(key);
            _exhibitPageOptions[(int)type, (int)parent] = value;
        }

        private ExhibitPage GetPageOptionValue(string key)
        {
            // Matching ignores case, so "Link" and "LINK" both select Link.
            string value = _oc.File.GetValueString(key);
            if (value.Equals("link", StringComparison.OrdinalIgnoreCase))
                return ExhibitPage.Link;
            if (value.Equals("embed", StringComparison.OrdinalIgnoreCase))
                return ExhibitPage.Embed;
            return ExhibitPage.Default;    // Any Unknown or bogus values default to standard output.
        }

        private static string GetPageOptionKey(ExhibitType type, ExhibitParent parent)
        {
            // Enum names are joined and lowercased; for example, parent Person and type Image give
            // "exhibits.person-image".
            return ("exhibits." + parent + "-" + type).ToLower();
        }

        public ExhibitPage GetExhibitPage(Exhibit exhibit, ExhibitParent parent)
        {
            // A mode set on the exhibit itself wins; only Unknown falls back to the table loaded
            // from the property file.
            if (exhibit.ExhibitPage == ExhibitPage.Unknown)
                return _exhibitPageOptions[(int)exhibit.ExhibitType, (int)parent];
            return exhibit.ExhibitPage;
        }

        ////////////////////////////////////////////////////////////////////////
        // Family Exhibits.

        public Exhibits GetExhibitsForFamily(Family family)
        {
            // With no exhibits, the family's own collection is returned as is; otherwise a new
            // collection is built and sorted.
            Exhibits exhibits = family.Exhibits;
            if (exhibits.Count == 0)
                return exhibits;    // Return early if no exhibits.

            var result = new Exhibits();
            // A single limited, non-excluded participant hides all of the family's exhibits, so an
            // empty collection is returned.
            if (AnyIncludedParticipantsLimited(family))
                return result;

            result.Add(family.Exhibits);
            result.Sort();
            return result;
        }

        private static bool AnyIncludedParticipantsLimited(Family family)
        {
            for (int i = 0; i < family.Participants.Count; i++)
            {
                Participant participant = family.Participants[i];
                // Excluded participants are skipped, so a limited person who is excluded hides
                // nothing.
                if ((!participant.Excluded) && (participant.Person.Limited == PersonLimited.Limited))
                    return true;
            }
            return false;
        }

        public void AddFamilyExhibits(HtmlBuilder html, Family family, Person subject)
        {
            Exhibits exhibits = GetExhibitsForFamily(family);
            if (exhibits.Count > 0)
                AddHtml(html, exhibits, family, ExhibitParent.Family, subject, "div");
        }

        ////////////////////////////////////////////////////////////////////////
        // Person Exhibits.

        /// <summary>
        /// Limited people don't have their exhibits shown.
        /// Odd exception is that a primary image is allowed if the PersonFilterArea.Gallery is set.
        /// </summary>
        /// <param name="person"></param>
        /// <param name="exhibit"></param>
        /// <returns></returns>
        private bool CanShowPersonExhibit(Person person, Exhibit exhibit)
        {
            // A person who is neither limited nor excluded shows every exhibit. Otherwise only a
            // primary image survives, and only when the filter shows this person in the gallery
            // area.
            if ((person.Limited != PersonLimited.Limited) && (person.Included != PersonIncluded.Excluded))
                return true;
            if (exhibit.ExhibitType == ExhibitType.Image && exhibit.IsPrimary.IsTrue() && _personFilter.ShowPersonByArea(person, PersonFilterArea.Gallery))
                return true;
            return false;
        }

        public Exhibits GetFilteredExhibitsForPerson(Person person, PrimaryStatusFilter primary)
        {
            // Empty input returns person.Exhibits itself; non-empty input yields a new filtered
            // collection ordered by PersonExhibitComparison.
            Exhibits exhibits = person.Exhibits;
            if (exhibits.Count == 0)
                return exhibits;    // Return early if no exhibits.

            var result = new Exhibits();
            foreach (Exhibit exhibit in exhibits)
                if (IncludePersonExhibit(person, exhibit, primary))
                    result.Add(exhibit);

            result.Sort(PersonExhibitComparison);
            return result;
        }

        /// <summary>
        /// Applies the same test as GetFilteredExhibitsForPerson but counts the matches instead of
        /// building and sorting a list.
        /// </summary>
        public int GetCountOfFilteredExhibitsForPerson(Person person, PrimaryStatusFilter primary)
        {
            Exhibits exhibits = person.Exhibits;
            if (exhibits.Count == 0)
                return 0;

            int result = 0;
            foreach (Exhibit exhibit in exhibits)
                if (IncludePersonExhibit(person, exhibit, primary))
                    ++result;
            return result;
        }

        private bool IncludePersonExhibit(Person person, Exhibit exhibit, PrimaryStatusFilter primary)
        {
            // Any other filter value leaves result true, so only visibility is tested. For
            // example, PrimaryOnly with a non-primary exhibit gives false, and
            // CanShowPersonExhibit is never called.
            bool result = true;
            switch (primary)
            {
                case PrimaryStatusFilter.NonPrimaryOnly:
                    result = !exhibit.IsPrimary.IsTrue();
                    break;

                case PrimaryStatusFilter.PrimaryOnly:
                    result = exhibit.IsPrimary.IsTrue();
                    break;

                default:
                    break;
            }
            if (result)
                result = CanShowPersonExhibit(person, exhibit);
            return result;
        }

        /// <summary>
        /// Orders by exhibit type, then by primary status, then by the exhibit's own comparison, so
        /// exhibits of one type stay together.
        /// </summary>
        private int PersonExhibitComparison(Exhibit x, Exhibit y)
        {
            int result = x.ExhibitType.CompareTo(y.ExhibitType);
            if (result == 0)
                result = x.IsPrimary.CompareTo(y.IsPrimary);
            if (result == 0)
                result = x.CompareTo(y);
            return result;
        }

        public void AddPersonExhibits(HtmlBuilder html, Person person, PrimaryStatusFilter primary)
        {
            var exhibits = _oc.ExhibitsHandler.GetFilteredExhibitsForPerson(person, primary);
            if (exhibits.Count > 0)
                AddHtml(html, exhibits, person, ExhibitParent.Person, person, "div");
        }

        ////////////////////////////////////////////////////////////////////////
        // Tag Exhibits.

        private static bool IsTagExhibitLimited(Participant participant, Exhibit exhibit)
        {
            // Returns true when the participant's person is not limited. The exhibit argument
            // plays no part, so either every tag exhibit is kept or none is.
            return participant.Person.Limited != PersonLimited.Limited;
        }

        private static Exhibits GetFilteredExhibitsForTag(Tag tag, Participant participant)
        {
            Exhibits exhibits = tag.Exhibits;
            if (exhibits.Count == 0)
                return exhibits;    // Return early if no exhibits.

            var result = new Exhibits();
            foreach (Exhibit exhibit in exhibits)
                if (IsTagExhibitLimited(participant, exhibit))
                    result.Add(exhibit);

            result.Sort();
            return result;
        }

        public void AddTagExhibits(HtmlBuilder html, Tag tag, Participant participant)
        {
            // The participant's person is the link parent, and link icons are wrapped in a span.
            Exhibits exhibits = GetFilteredExhibitsForTag(tag, participant);
            if (exhibits.Count > 0)
                AddHtml(html, exhibits, tag, ExhibitParent.Tag, participant.Person, "span");
        }

        public void AddTagExhibits(HtmlBuilder html, Tag tag, Participant participant, ExhibitPage exhibitPage)
        {
            Exhibits exhibits = GetFilteredExhibitsForTag(tag, participant);
            if (exhibits.Count > 0)
            {
                Person link = participant.Person;
                // For a non-principal participant, links point at the tag's first Subject
                // participant; if there is none, link is null.
                if (!participant.IsPrincipal)
                    link = tag.Participants.GetFirst(ParticipantCode.Subject)?.Person;
                // Embedded output gets no wrapper element; link output is wrapped in a span.
                if ((exhibitPage & ExhibitPage.Embed) != 0)
                    AddHtmlByOption(html, tag, ExhibitParent.Tag, link, exhibits, exhibitPage, string.Empty);
                else
                    AddHtmlByOption(html, tag, ExhibitParent.Tag, link, exhibits, exhibitPage, "span");
            }
        }

        // ----------------------------------------

        public void AddCitationAndSourceExhibits(HtmlBuilder html, Person person, CitationReference citation, ExhibitPage exhibitPage)
        {
            Exhibits citationExhibits = citation.Exhibits;
            // The source is looked up by ID and may be missing, so sourceExhibits may be null; the
            // ?.Count > 0 tests below evaluate to false for null.
            Exhibits sourceExhibits = Database.Sources.GetItemOrNull(citation.SourceID)?.Exhibits;
            if ((exhibitPage & ExhibitPage.Embed) != 0)
            {
                // Citation exhibits are emitted before the source's in both branches, each in its
                // own pass with its own wrapper.
                if (citationExhibits?.Count > 0)
                    AddHtmlByOption(html, citation, ExhibitParent.Citation, person, citationExhibits, exhibitPage, string.Empty);
                if (sourceExhibits?.Count > 0)
                    AddHtmlByOption(html, citation, ExhibitParent.Citation, person, sourceExhibits, exhibitPage, string.Empty);
            }
            else
            {
                // exhibitPage was ExhibitPage.Link, maybe plus ExhibitPage.Standard.
                if (citationExhibits?.Count > 0)
                    AddHtmlByOption(html, citation, ExhibitParent.Citation, person, citationExhibits, exhibitPage, "span");
                if (sourceExhibits?.Count > 0)
                    AddHtmlByOption(html, citation, ExhibitParent.Citation, person, sourceExhibits, exhibitPage, "span");
            }
        }

        public void AddCitationExhibits(HtmlBuilder html, Person person, CitationReference citation, ExhibitPage exhibitPage)
        {
            Exhibits exhibits = citation.Exhibits;
            // Unlike AddCitationAndSourceExhibits, this does not include the source's exhibits.
            if (exhibits.Count > 0)
            {
                if ((exhibitPage & ExhibitPage.Embed) != 0)
                    AddHtmlByOption(html, citation, ExhibitParent.Citation, person, exhibits, exhibitPage, string.Empty);
                else
                    AddHtmlByOption(html, citation, ExhibitParent.Citation, person, exhibits, exhibitPage, "span");
            }
        }

        // ----------------------------------------

        public void AddSourceExhibits(HtmlBuilder html, Source source)
        {
            Exhibits exhibits = source.Exhibits;
            if (exhibits.Count > 0)
            {
                // Unlike the person and family paths, the parent's own collection is sorted and
                // passed on directly.
                exhibits.Sort();
                AddHtml(html, exhibits, source, ExhibitParent.Source, source, "span");
            }
        }

        public void AddPlaceExhibits(HtmlBuilder html, Place place)
        {
            Exhibits exhibits = place.Exhibits;
            if (exhibits.Count > 0)
            {
                exhibits.Sort();
                AddHtml(html, exhibits, place, ExhibitParent.Place, place, "span");
            }
        }

        ////////////////////////////////////////////////////////////////////////

        private void AddHtml(HtmlBuilder html, Exhibits exhibits, IHasExhibits parent, ExhibitParent parentType, IHasExhibits parentForLinks, string elementForLinks)
        {
            // Person pages show embedded exhibits before the link icons; every other parent shows
            // the icons first.
            if (parentType == ExhibitParent.Person)
            {
                AddHtmlByOption(html, parent, parentType, parentForLinks, exhibits, ExhibitPage.Embed, string.Empty);
                AddHtmlByOption(html, parent, parentType, parentForLinks, exhibits, ExhibitPage.Link, elementForLinks);
            }
            else
            {
                AddHtmlByOption(html, parent, parentType, parentForLinks, exhibits, ExhibitPage.Link, elementForLinks);
                AddHtmlByOption(html, parent, parentType, parentForLinks, exhibits, ExhibitPage.Embed, string.Empty);
            }
        }

        /// <summary>
        /// Makes one pass over exhibits for the modes in embedLinkFlags and renders each exhibit
        /// whose resolved page mode shares a bit with them. The first match starts the output: a
        /// break tag for embedded citation or source exhibits, or an element of class gs-exh-icons
        /// for links, which is closed after the loop. For example, in the Link pass for a person,
        /// an exhibit whose mode resolves to Embed is skipped and is rendered in the Embed pass
        /// instead.
        /// </summary>
        private void AddHtmlByOption(HtmlBuilder html, IHasExhibits parent, ExhibitParent parentType, IHasExhibits parentForLinks, Exhibits exhibits, ExhibitPage embedLinkFlags, string elementForLinks)
        {
            int count = 0;
            foreach (Exhibit exhibit in exhibits)
            {
                bool isAlternate = false;
                // An online exhibit's file is the one that the download button saved in the media folder, under the name it gives.
                if (!exhibit.IsExternal && exhibit.GetAttribute("RemoteId").Length > 0)
                {
                    // The file name is RemoteId, a dot and RemoteType; Path.GetFileName drops any
                    // folder part, so the name resolves inside the media folder. When that file
                    // exists, it replaces the exhibit object's RawFilePath.
                    string downloaded = Path.Combine(_mediaFolder, Path.GetFileName(exhibit.GetAttribute("RemoteId") + "." + exhibit.GetAttribute("RemoteType")));
                    if (File.Exists(downloaded))
                        exhibit.RawFilePath = downloaded;
                }
                // External exhibits resolve their FilePath through the alternate folder, which
                // also reports whether the alternate source supplied the file; other exhibits keep
                // isAlternate false.
                if (exhibit.IsExternal)
                    (exhibit.FilePath, isAlternate) = _oc.AlternateFolder.GetFilePathAndSource(exhibit.RawFilePath);
                if (IncludeExhibit(exhibit, isAlternate))
                {
                    ExhibitParent exhibitParentType = parentType;
                    // Primary person exhibits read the PersonPrimary row of the option table
                    // instead of the Person row.
                    if (exhibitParentType == ExhibitParent.Person && exhibit.IsPrimary.IsTrue())
                        exhibitParentType = ExhibitParent.PersonPrimary;
                    // May return Link | Standard
                    ExhibitPage exhibitPage = GetExhibitPage(exhibit, exhibitParentType);

                    // For bio, let the general setting win over primary so image stays in gallery.
                    if ((embedLinkFlags & ExhibitPage.Standard) != 0)
                        exhibitPage |= ExhibitPage.Standard;

                    // Only the Link and Embed bits of the request are matched against the
                    // exhibit's mode.
                    ExhibitPage bits = embedLinkFlags & (ExhibitPage.Link | ExhibitPage.Embed);
                    if ((exhibitPage & bits) != 0)
                    {
                        if (count == 0)
                        {
                            if ((bits & ExhibitPage.Embed) != 0)
                            {
                                if ((parentType == ExhibitParent.Citation) || (parentType == ExhibitParent.Source))
                                    html.Append(_oc.BreakTag);
                            }
                            else if ((bits & ExhibitPage.Link) != 0)
                            {
                                html.TagOpenStart(elementForLinks).AttributeClass("gs-exh-icons").TagOpenEnd();
                            }
                        }
                        // count == 0 tells the handler that this is the first exhibit rendered in
                        // the pass.
                        _dispatcher.Render(html, exhibit, exhibitPage, parent, exhibitParentType, parentForLinks, count == 0);
                        html.Append('\u0003');
                        ++count;
                    }
                }
            }
            // This closing tag pairs with the wrapper opened for the first match in a link pass.
            if ((embedLinkFlags & ExhibitPage.Link) != 0 && count > 0)
                html.TagClose();    // span or div.
        }

        ////////////////////////////////////////////////////////////////////////

        public ImageExhibit GetPrimaryImage(Person person)
        {
            // Returns the first primary image in the sorted, filtered list, or null for a null
            // person or when none can be shown. Because CanShowPersonExhibit still applies, a
            // limited person's image appears only under the gallery exception.
            if (person == null)
                return null;
            var exhibits = GetFilteredExhibitsForPerson(person, PrimaryStatusFilter.PrimaryOnly);
            if (exhibits.Count > 0)
                for (int i = 0; i < exhibits.Count; i++)
                {
                    Exhibit exhibit = exhibits[i];
                    if (exhibit.IsPrimary.IsTrue() && (exhibit.ExhibitType == ExhibitType.Image))
                        return (ImageExhibit)exhibit;
                }
            return null;
        }

        ////////////////////////////////////////////////////////////////////////

        public ExhibitHandler GetHandler(ExhibitType exhibitType, ExhibitPage exhibitPage)
        {
            return _dispatcher.GetHandler(exhibitType, exhibitPage);
        }

        ////////////////////////////////////////////////////////////////////////

        protected static readonly ILogger log = LogManager.GetLogger(MethodInfo.GetCurrentMethod());

        /// <summary>
        /// Subclasses may override this test. By default, every exhibit passes unless the
        /// alternate-folder-only option is on.
        /// </summary>
        public virtual bool IncludeExhibit(Exhibit exhibit, bool isAlternate)
        {
            if (_alternateOnly)
                return isAlternate;
            return true;
        }
    }
}
