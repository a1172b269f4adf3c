/*
 * Renders an image exhibit as an icon that links to a separate page for that exhibit, creating the
 * page the first time it is needed. The page shows the full-size image, its caption and note,
 * links to the included people who refer to it, and any citations gathered while it is built.
 * While the page is generated, the output context's citation references, subject and citation
 * context id are swapped out, and the finally block restores them.
 */
namespace GedSite.ExhibitHandlers
{
    using System.IO;
    using System.Text;
    using GedcomPublisher;
    using CalnoVia.Genealogy;
    using CalnoVia.Html;
    using CalnoVia.Logging;
    using CalnoVia.Text;
    using CalnoVia.Utility;

    /// <summary>
    /// The image link exhibit handler renders images embedded in a page.
    /// </summary>
    /// <remarks>
    /// The image dependency must be accessible via the assets HRef.
    /// </remarks>
    internal class ImageLink : ImageHandler
    {
        #region Fields

        private ImageExhibit imageExhibit;

        /// <summary>
        /// Text placed before the first referer link; later links are separated by commas.
        /// </summary>
        private readonly string referencesPrefix;

        #endregion FIelds

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLink"/> class.
        /// </summary>
        public ImageLink(OutputContext outputContext, FileCopier fileCopier)
            : base(outputContext, fileCopier)
        {
            referencesPrefix = outputContext.PropertiesContext.GetStringsValue(
                "strings-exhibits.references-prefix");
        }

        public override void Render(HtmlBuilder html, bool isFirst, IHasExhibits parent, IHasExhibits parentForLinks)
        {
            if (!Exhibit.IsExternal)
            {
                log.Error(kNoExternalFile, Exhibit.ToString());
            }
            else
            {
                imageExhibit = Exhibit as ImageExhibit;

                // The page must exist, and its href be known, before the anchor can be opened.
                string href = MakeImagePage();

                html.TagOpen(
                    "a",
                    HtmlUtility.GetAttribute("href", href));

                // The icon file is chosen from the site file name, and the tooltip is the prepared
                // caption.
                html.Tag(
                    "img",
                    string.Empty,
                    HtmlUtility.GetAttribute("alt", string.Empty),
                    HtmlUtility.GetAttribute("src", GedSitePaths.StylesFolderHRef + GedIcon.GetIconFilename(SiteFileName)),
                    HtmlUtility.GetTitleAttribute(PrepareExhibitText(imageExhibit.Caption(outputContext.CaptionPreference))));

                // Closes the anchor, since the img tag is written complete.
                html.TagClose();

                // The exhibit is registered against the image page rather than the page being
                // rendered.
                outputContext.AddExhibit(this, href, parent);
            }
        }

        private string MakeImagePage()
        {
            string fileName = string.Format(GedSitePaths.ExhibitPageNameFormat, imageExhibit.ID);

            string path = Path.Combine(linkedPagesFolderPath, fileName);
            // The page is written once per exhibit ID. Later renders of the same exhibit only log
            // and reuse the href.
            if (!File.Exists(path))
            {
                CitationReferences citationRefsSave = outputContext.CitationReferences;
                var subjectSave = outputContext.Subject;
                int citIdSave = outputContext.CitationContextId;

                try
                {
                    // Starting with an empty collection keeps the outer page's citations off this
                    // page, and means the count check below sees only citations added while this
                    // page is built.
                    outputContext.CitationReferences = new CitationReferences(outputContext.CitationRepositories);
                    outputContext.Subject = null;
                    outputContext.CitationContextId = -1;

                    log.Info(kCreatingExhibitPageFormat, fileName);

                    // Use the full sized image and render using a page template.
                    var htmlImage = imageExhibit.ToHtmlImage(outputContext.CaptionPreference);
                    // Built from the exhibit's referers before the page is rendered.
                    htmlImage.ReferenceLinks = GetReferenceLinks();
                    htmlImage.HRef = GedSitePaths.ExhibitFolderHRef + SiteFileName;
                    htmlImage.FullSizeHRef = htmlImage.HRef;
                    htmlImage.ImageMapLinkResolver = new ImageMapLinkResolver(LinkResolver);

                    htmlImage.Caption = PrepareExhibitText(htmlImage.Caption);
                    htmlImage.Note = PrepareExhibitText(htmlImage.Note);

                    var page = new Page(outputContext)
                    {
                        PageSet = outputContext.PageSets["pageset-imagepage"],
                        Title = imageExhibit.Caption(outputContext.CaptionPreference),
                        FileName = fileName,
                        Image = htmlImage
                    };

                    page.Html.IsXHtml = true;

                    // The citation list goes into page.Content before RenderPage, so the template
                    // output includes it.
                    if (outputContext.CitationReferences.Count > 0)
                    {
                        // Render Citations into the content. Careful of order.
                        var citationsHtmlBuilder = new CalnoVia.Html.HtmlBuilder();
                        Chapter.EmitCitationList(outputContext, citationsHtmlBuilder);
                        page.Content.Append(citationsHtmlBuilder);
                    }

                    (page.PageSet as PageSet).RenderPage(page);

                    // Writes the page file.
                    FileUtility.WriteAllText(path, page.Html.StringBuilder);
                }
                finally
                {
                    // Restoring inside finally keeps the outer page's citation state intact even
                    // if rendering or writing throws.
                    outputContext.CitationReferences = citationRefsSave;
                    outputContext.Subject = subjectSave;
                    outputContext.CitationContextId = citIdSave;
                }
            }
            else
            {
                log.Debug(kExhibitPageExistsFormat, fileName);
            }

            // The same href is returned whether the page was just written or already existed.
            return GedSitePaths.ExhibitPagesFolderHRef + fileName;
        }

        /// <summary>
        /// A person referer adds one link, and a tag adds one link per participant. Other referer
        /// types add nothing. The result is empty when there are no referers or no linkable people.
        /// </summary>
        private string GetReferenceLinks()
        {
            if (Exhibit.Referers != null)
            {
                var sb = new StringBuilder();
                string prefix = referencesPrefix;
                for (int i = 0; i < Exhibit.Referers.Count; i++)
                {
                    IHasExhibits next = Exhibit.Referers[i];
                    if (next is Person)
                    {
                        var person = next as Person;
                        prefix = AddRefererLink(sb, prefix, person);
                    }
                    else if (next is Tag)
                    {
                        var tag = next as Tag;
                        for (int p = 0; p < tag.Participants.Count; p++)
                        {
                            var participant = tag.Participants[p];
                            {
                                prefix = AddRefererLink(sb, prefix, participant.Person);
                            }
                        }
                    }
                }

                return sb.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Only people marked for output and having a full href get a link, and a skipped person
        /// leaves the prefix unchanged. With prefix "See" and people A and B, the text is "See
        /// &lt;a&gt;A&lt;/a&gt;, &lt;a&gt;B&lt;/a&gt;", since each emitted link returns "," for the
        /// next one.
        /// </summary>
        private string AddRefererLink(StringBuilder sb, string prefix, Person person)
        {
            if (person.Included == PersonIncluded.Output)
            {
                string name = person.Name.Format(null, PartsFormatType.DeriveByName);
                string href = outputContext.PersonLink.GetFullHRef(person.ID);
                if (!string.IsNullOrEmpty(href))
                {
                    sb.Append(prefix).Append(' ');
                    // The name is HTML-encoded; the href is inserted as is.
                    sb.AppendFormat("<a href=\"{0}\">{1}</a>", href, System.Net.WebUtility.HtmlEncode(name));
                    return ",";
                }
            }

            return prefix;
        }
    }
}
