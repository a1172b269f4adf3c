/*
 * Writes the paged name index and the surname character index for the generated site.
 * NameIndexPageHandler keeps the pager given to CollectionStart and uses it in later callbacks.
 * Each page is framed by PageStart and PageEnd, with RenderItem called for each entry. The page's
 * list is built in a reused HtmlBuilder, copied into a Page, rendered through its page set and
 * written as one ni{n}.xhtml file. A change of surname group key opens a new surname heading that
 * is registered with the SurnameIndexPageHandler. A group that runs long, or spills onto the next
 * page, repeats its heading marked as continued. SurnameCharacterIndexHandler answers the same
 * kind of callbacks to build one link per index character.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Utility;
using CalnoVia.Windows;

namespace GedSite
{
    /// <summary>
    ///     Makes pages for the name index pagination.
    /// </summary>
    internal sealed class NameIndexPageHandler : IPagedItemHandler<NameIndexEntry>
    {
        #region constants

        /// <summary>
        /// Page n is written as ni{n}.xhtml; for example, page 3 becomes ni3.xhtml.
        /// </summary>
        private const string kPageFileNameFormat = "ni{0}.xhtml";

        #endregion constants

        #region fields

        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        /// <summary>
        /// The marker appended after a repeated surname heading, prepared by the surname handler's
        /// shared helper.
        /// </summary>
        private readonly string continued;

        /// <summary>
        /// HTML placed at the top of page 1 only.
        /// </summary>
        private readonly string _firstPageContent;
        /// <summary>
        /// A reused buffer for the current page's list; PageEnd copies its text into the page and
        /// clears it.
        /// </summary>
        private readonly HtmlBuilder html;
        /// <summary>
        /// The progress message format, filled with the page number.
        /// </summary>
        private readonly string
            makingPageFormat;

        private readonly string missingGiven;
        private readonly string missingSurname;
        /// <summary>
        /// Formats names for the index, putting in the missing-surname and missing-given texts
        /// where those parts are absent.
        /// </summary>
        private readonly IPartsFormat nameFormatter;
        private readonly OutputContext outputContext;

        private readonly string outputFolderPath;
        private readonly PropertiesContext _pc;
        private readonly FormProgress progressForm;

        /// <summary>
        /// Holds the current surname group key; its Changed handler opens the heading for a new
        /// surname.
        /// </summary>
        private readonly StringChange surnameChange;
        private readonly SurnameIndexPageHandler surnameHandler;

        private readonly BackgroundWorker worker;

        /// <summary>
        /// Stored by CollectionStart and read by RenderSurname to get the current entry.
        /// </summary>
        private IPager<NameIndexEntry> pager;

        #endregion fields

        #region constructors

        public NameIndexPageHandler(BackgroundWorker worker, FormProgress progressForm
            , OutputContext outputContext, SurnameIndexPageHandler surnameHandler, GedSite.UserItems.NameIndexOptions options)
        {
            this.worker = worker;
            this.progressForm = progressForm;
            this.outputContext = outputContext;
            this.surnameHandler = surnameHandler;
            this._pc = outputContext.PropertiesContext;
            this.ItemsPerPage = options.NamesPerIndexPage;
            this.Reserve = options.NameIndexReserve;
            this._firstPageContent = options.FirstNamePageContent;

            this.makingPageFormat = this._pc.GetName("ui.making-surname-index-page");
            this.missingSurname = this._pc.GetStringsValue("strings-names.missing-surname");
            this.missingGiven = this._pc.GetStringsValue("strings-names.missing-given");
            this.nameFormatter = new FormatNameWithMissing(this.missingSurname, this.missingGiven);
            this.outputFolderPath = this._pc.Paths.OutputFolder(GedSitePaths.NameIndexFolderName);
            // The output folder is created before any page is written; CreateDirectory does
            // nothing if the folder already exists.
            Directory.CreateDirectory(this.outputFolderPath);
            this.html = new HtmlBuilder { IsXHtml = outputContext.IsXHtml };
            this.continued = SurnameIndexPageHandler.InitializeContinued(this._pc, this.html);

            this.surnameChange = new StringChange();
            // With this subscription, each group key change passed in by RenderItem opens a
            // heading for the new surname.
            this.surnameChange.Changed += this.SurnameChange_Change;
        }

        #endregion constructors

        #region properties

        public int ItemsPerPage { get; private set; }

        /// <summary>
        /// The number of names allowed under one surname heading before the heading is repeated as
        /// a continuation.
        /// </summary>
        public int Reserve { get; private set; }

        public string PageTitle { get; internal set; }

        #endregion properties

        #region public methods

        #region IPagedItemHandler interface methods

        public void CollectionStart(IPager<NameIndexEntry> pager, IEnumerable<NameIndexEntry> collection)
        {
            this.pager = pager;
            log.Info("Started making Name Index pages");
            this.worker.ReportProgress(0);
        }

        public void CollectionEnd(IPager<NameIndexEntry> pager, IEnumerable<NameIndexEntry> collection)
        {
            log.Info("Finished making Name Index pages");
            this.worker.ReportProgress(100);
        }

        public void PageStart(IPager<NameIndexEntry> pager, IEnumerable<NameIndexEntry> collection, int pageNumber
            , int firstItem, int lastItem)
        {
            this.progressForm.Message = string.Format(this.makingPageFormat, pageNumber.ToString());
            log.Info("Start of page {0}, items {1} to {2}"
                , pageNumber.ToString(), firstItem.ToString(), lastItem.ToString());
            // After every page the context holds the latest page number, so when the run ends it
            // holds the final page.
            this.outputContext.NameIndexLastPage = pageNumber;
            // Page 1 uses the name-index page set, and every later page uses the content-only set.
            this.page = new Page(this.outputContext)
            {
                PageSet = this.outputContext.PageSets[(pageNumber == 1) ? "pageset-name-index" : "pageset-content-only"],
                Title = this.PageTitle,
                FileName = string.Format(kPageFileNameFormat, pageNumber),
                Number = pageNumber,
                FirstPageNumber = pager.FirstPage,
                LastPageNumber = pager.LastPage,
                PreviousPageNumber = pager.PreviousPage,
                NextPageNumber = pager.NextPage,
            };
            this.page.Html.IsXHtml = this.outputContext.IsXHtml;
            if (pageNumber == 1)
            {
                this.html.Append(this._firstPageContent);
            }

            // The outer list of surnames, closed by the third TagClose in PageEnd.
            this.html.TagOpenStart("ul").AttributeClass("gs-name-index".AsSpan()).TagOpenEnd();

            // If the group carried over from the previous page is still the pager's current group,
            // the heading is reopened as a continuation and the surname is not registered again.
            // CurrentValue is null before the first entry, so page 1 never takes this path.
            if (this.surnameChange.CurrentValue != null
                && this.surnameChange.CurrentValue.Equals(pager.Item.GroupKey, StringComparison.OrdinalIgnoreCase))
            {
                this.RenderSurname(true);
            }
        }

        public void PageEnd(IPager<NameIndexEntry> pager, IEnumerable<NameIndexEntry> collection, int pageNumber
            , int firstItem, int lastItem)
        {
            // Progress is the share of items done: lastItem 250 with ItemCount 1000 gives 25, and
            // the cast drops any fraction.
            double percentCompleted = ((double)lastItem * 100 / pager.ItemCount);
            this.worker.ReportProgress((int)Math.Truncate(percentCompleted));

            // Closes the open surname's inner ul and its li; the TagClose below then ends the
            // outer gs-name-index ul.
            this.html.TagClose().TagClose();
            // Cleared so that the next page's first heading does not close tags that are already
            // closed.
            this.listOpen = false;

            this.html.TagClose();
            // The page takes the list text, and the buffer is cleared so the next page starts
            // empty.
            this.page.Content.Append(this.html.StringBuilder);
            this.html.Clear();

            ((PageSet)this.page.PageSet).RenderPage(this.page);

            FileUtility.WriteAllText(Path.Combine(this.outputFolderPath, this.page.FileName)
                , this.page.Html.StringBuilder);
        }

        #endregion IPagedItemHandler interface methods

        #endregion public methods

        #region privates

        /// <summary>
        /// True while a surname li and its inner names ul are open.
        /// </summary>
        private bool listOpen;
        private Page page;
        /// <summary>
        /// Names written under the current heading since it was last opened.
        /// </summary>
        private int currentSurnameCount;

        private void SurnameChange_Change(object sender, StringChangedEventArgs e)
        {
            this.RenderSurname(false);
        }

        private void RenderSurname(bool isContinuation)
        {
            // Closes the previous surname's inner ul and li before the new heading starts.
            if (this.listOpen)
            {
                this.html.TagClose().TagClose();
            }

            string id = string.Empty;
            // Only a new surname is registered, with its index character, name and page number.
            // The returned number becomes the li id "s" plus that number, which the surname index
            // can link to; continuation headings get no id.
            if (isContinuation == false)
            {
                id = HtmlUtility.GetAttribute("id", "s" + this.surnameHandler
                    .AddSurname(this.pager.Item.SurnameIndexCharacter, this.pager.Item.Surname, this.page.Number));
            }
            this.html.TagOpen("li", id).Append(this.pager.Item.SurnameForDisplay(this.missingSurname));
            if (isContinuation)
            {
                this.html.Append(this.continued);
            }
            this.html.TagOpenStart("ul").AttributeClass("gs-name-index-names".AsSpan()).TagOpenEnd();
            this.listOpen = true;
            // The count restarts at every heading, whether new or continued.
            this.currentSurnameCount = 0;
        }

        #endregion privates

        #region IPagedItemHandler<NameIndexEntry> interface method

        public void RenderItem(IPager<NameIndexEntry> pager, IEnumerable<NameIndexEntry> collection
            , NameIndexEntry item)
        {
            // The group key is updated first, so a new surname's heading comes before the first
            // name in its group.
            this.surnameChange.SetValue(item.GroupKey, StringComparison.OrdinalIgnoreCase);
            // The count rises before the check, so with Reserve 3 the fourth name under one
            // heading gets a repeated continued heading before it.
            if (++this.currentSurnameCount > this.Reserve)
            {
                this.RenderSurname(true);
            }
            this.html.TagOpen("li");

            Person person = item.TagName.Person;
            string anchor = this.outputContext.PersonLink.GetLinkOrName(person.ID, this.GetName(item));
            if (this.outputContext.NameIcons.HasIcons)
            {
                // Icons are applied to the link or name text only when any icons are configured.
                anchor = this.outputContext.NameIcons.GetIcons(NameIconContext.IndexName, person, anchor);
            }
            this.html.Append(anchor);

            // The lifespan is shown only when the person filter allows it for the name index area.
            if (this.outputContext.PersonFilter.ShowPersonByArea(person, PersonFilterArea.NameIndex))
            {
                this.html.Append(' ');
                this.outputContext.DateFormats.NameIndexLifespan.Format(this.html.StringBuilder
                    , person.Birth, person.Death);
            }

            this.html.TagClose();
        }

        #endregion IPagedItemHandler<NameIndexEntry> interface method

        #region privates

        private string GetName(NameIndexEntry item)
        {
            return item.TagName.Format(this.nameFormatter, PartsFormatType.ForIndex);
        }

        #endregion privates
    }

    /// <summary>
    ///     A single entry on the name index page after sorting.
    /// </summary>
    public class NameIndexEntry : IPagerByGroupsKey
    {
        public TagName TagName { get; private set; }
        public char SurnameIndexCharacter { get; private set; }
        public string Surname { get; private set; }
        /// <summary>
        /// Joins the index character and the surname: 'S' and "Smith" give "SSmith", so the same
        /// surname filed under different characters forms separate groups.
        /// </summary>
        public string GroupKey => this.SurnameIndexCharacter + this.Surname;

        public NameIndexEntry(TagName tagName, char missingSurnameCharacter)
        {
            this.TagName = tagName;
            // A missing surname becomes an empty string, so the later Length checks never see
            // null.
            this.Surname = tagName.Parts["Surname"] ?? string.Empty;
            this.SurnameIndexCharacter =
                TagName.SurnameIndexCharacter(this.Surname, missingSurnameCharacter);
        }

        public string SurnameForDisplay(string missingSurname)
        {
            // An empty surname shows the missing-surname text. Otherwise spaces become &nbsp;, so
            // "van Dyke" gives "van&nbsp;Dyke" and the surname stays on one line.
            if (this.Surname.Length == 0)
            {
                return missingSurname;
            }

            return this.Surname.Replace(" ", "&nbsp;");
        }

        public override string ToString()
        {
            return string.Format("GK:'{0}' S:'{1}' N:'{2}'", this.GroupKey, this.Surname, this.TagName.Format());
        }
    }

    /// <summary>
    ///     Make pages for the character index.
    /// </summary>
    internal sealed class SurnameCharacterIndexHandler : IPagedItemHandler<SurnameIndexEntry>
    {
        /// <summary>
        /// Holds the current index character; its Changed handler writes a link for the new
        /// character.
        /// </summary>
        private readonly StringChange _surnameCharacterChange;
        private readonly string _surnameIndexLinkFormat;
        private IPager<SurnameIndexEntry> pager;

        public SurnameCharacterIndexHandler(OutputContext outputContext, GedSite.UserItems.NameIndexOptions options)
        {
            // Builds links into the name index folder. For example, 'S' on page 2 gives <a
            // href="../folder/si2.xhtml#ci83">S</a>, where 83 is the character's numeric code.
            this._surnameIndexLinkFormat = "<a href=\"../" + options.Folder + "/si{0}.xhtml#ci{1}\">{2}</a>";
            this.ItemsPerPage = options.SurnamesPerPage;
            this.Reserve = options.SurnameIndexReserve;
            this.Html = new HtmlBuilder { IsXHtml = outputContext.IsXHtml };
            this._surnameCharacterChange = new StringChange();
            this._surnameCharacterChange.Changed += this.SurnameCharacterChange_Change;
        }

        /// <summary>
        /// Collects the whole character index div for the caller to read after CollectionEnd.
        /// </summary>
        public HtmlBuilder Html { get; }

        #region properties

        public int ItemsPerPage { get; }
        public int Reserve { get; }

        #endregion properties

        #region IPagedItemHandler interface methods

        public void CollectionStart(IPager<SurnameIndexEntry> pager, IEnumerable<SurnameIndexEntry> collection)
        {
            this.pager = pager;
            // The div is opened once here and closed in CollectionEnd, with the links appended
            // between.
            this.Html.TagOpenStart("div").AttributeClass("gs-character-index".AsSpan()).TagOpenEnd();
        }

        public void CollectionEnd(IPager<SurnameIndexEntry> pager, IEnumerable<SurnameIndexEntry> collection)
        {
            this.Html.TagClose();
        }

        /// <summary>
        /// No per-page output; the character index is a single block across all pages.
        /// </summary>
        public void PageStart(IPager<SurnameIndexEntry> pager, IEnumerable<SurnameIndexEntry> collection, int pageNumber
            , int firstItem, int lastItem)
        {
        }

        public void PageEnd(IPager<SurnameIndexEntry> pager, IEnumerable<SurnameIndexEntry> collection, int pageNumber
            , int firstItem, int lastItem)
        {
        }

        private void SurnameCharacterChange_Change(object sender, StringChangedEventArgs e)
        {
            this.RenderSurnameCharacter();
        }

        private void RenderSurnameCharacter()
        {
            // Uses the pager's current page, so each link points to the surname index page where
            // its character's group is being rendered.
            this.Html.Append(this._surnameIndexLinkFormat, this.pager.CurrentPage,
                Convert.ToInt32(this.pager.Item.SurnameCharacter).ToString(),
                this.pager.Item.SurnameCharacter.ToString());
        }

        #endregion IPagedItemHandler interface methods

        #region IPagedItemHandler<SurnameIndexEntry> interface method

        public void RenderItem(IPager<SurnameIndexEntry> pager, IEnumerable<SurnameIndexEntry> collection
            , SurnameIndexEntry item)
        {
            // Output is written only from the Changed handler, so repeated entries with the same
            // character add no further links.
            this._surnameCharacterChange.SetValue(item.GroupKey, StringComparison.OrdinalIgnoreCase);
        }

        #endregion IPagedItemHandler<SurnameIndexEntry> interface method
    }

    /// <summary>
    ///     A single entry on the name index page after sorting.
    /// </summary>
    public class SurnameIndexEntry : IPagerByGroupsKey
    {
        public SurnameIndexEntry(char surnameCharacter, string surname,
            int nameIndexPageNumber, int nameIndexTargetNumber)
        {
            this.SurnameCharacter = surnameCharacter;
            this.Surname = surname;
            this.NameIndexPageNumber = nameIndexPageNumber;
            this.NameIndexTargetNumber = nameIndexTargetNumber;
        }

        public char SurnameCharacter { get; private set; }
        public string Surname { get; private set; }
        public int NameIndexPageNumber { get; private set; }
        public int NameIndexTargetNumber { get; private set; }
        /// <summary>
        /// The group key is only the character, so entries are grouped by index character alone.
        /// </summary>
        public string GroupKey => this.SurnameCharacter.ToString();

        /// <summary>
        /// Uses the same rule as NameIndexEntry: empty shows the missing text, otherwise spaces
        /// become &amp;nbsp;.
        /// </summary>
        public string SurnameForDisplay(string missingSurname)
        {
            if (this.Surname.Length == 0)
            {
                return missingSurname;
            }

            return this.Surname.Replace(" ", "&nbsp;");
        }

        public override string ToString()
        {
            return string.Format("GK:'{0}' S:'{1}' PN:{2} TN:{3}", this.GroupKey, this.Surname, this.NameIndexPageNumber.ToString(), this.NameIndexTargetNumber.ToString());
        }
    }
}
