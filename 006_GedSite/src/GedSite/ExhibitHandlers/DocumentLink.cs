namespace GedSite.ExhibitHandlers
{
    using GedcomPublisher;
    using CalnoVia.Genealogy;
    using CalnoVia.Html;
    using CalnoVia.Text;
    using CalnoVia.Utility;

    /// <summary>
    /// The document link exhibit handler renders a link to a document.
    /// </summary>
    /// <remarks>
    /// The file must be accessible via the assets HRef.
    /// </remarks>
    internal class DocumentLink : ExhibitHandler
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentLink"/> class.
        /// </summary>
        public DocumentLink(
            OutputContext outputContext, FileCopier fileCopier)
            : base(outputContext, fileCopier)
        {
        }

        #endregion Constructors

        #region Public Methods

        public override void Render(HtmlBuilder html, bool isFirst, IHasExhibits parent, IHasExhibits parentForLinks)
        {
            if (!Exhibit.Url.IsNullOrEmpty())
            {
                LinkToUrl(html);
            }
            else if (!Exhibit.IsExternal)
            {
                log.Error(kNoExternalFile, Exhibit.ToString());
            }
            else
            {
                string href = LinkToDocument(html);
                outputContext.AddExhibit(this, href, parent);
            }
        }

        #endregion Public Methods
    }
}
