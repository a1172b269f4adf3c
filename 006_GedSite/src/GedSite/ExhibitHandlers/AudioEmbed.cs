/*
 * Writes an HTML5 audio player for the exhibit, wrapped in two nested divs and preceded by an
 * optional title, then registers the exhibit with the output context. The audio source URL is the
 * exhibit folder href joined with the file's site name.
 */
namespace GedSite.ExhibitHandlers
{
    using GedcomPublisher;
    using CalnoVia.Genealogy;
    using CalnoVia.Html;

    /// <summary>
    /// Renders an audio file embedded within a page.
    /// </summary>
    internal class AudioEmbed : ExhibitHandler
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioEmbed"/> class.
        /// </summary>
        public AudioEmbed(OutputContext outputContext, FileCopier fileCopier)
            : base(outputContext, fileCopier)
        {
        }

        #endregion Constructors

        #region Public Methods

        public override void Render(HtmlBuilder html, bool isFirst, IHasExhibits parent, IHasExhibits parentForLinks)
        {
            // The outer "gs-audio" div and the inner "gs-mc" div stay open until the last two
            // TagClose calls.
            html.TagOpenStart("div").AttributeClass("gs-audio").TagOpenEnd();

            html.TagOpenStart("div").AttributeClass("gs-mc").TagOpenEnd();

            if (!string.IsNullOrEmpty(Exhibit.Title))
            {
                html.TagOpenStart("div").AttributeClass("gs-audio-title").TagOpenEnd()
                    .Append(Exhibit.Title).TagClose();
            }

            // preload="none" tells the browser not to fetch the audio until the visitor plays it.
            html.TagOpen("audio", "controls preload=\"none\"");
            html.Tag("source", string.Empty, HtmlUtility.GetAttribute("src", GedSitePaths.ExhibitFolderHRef + SiteFileName));
            // This first close ends the audio element; the next two end the "gs-mc" and "gs-audio"
            // divs, in that order.
            html.TagClose();
            html.TagClose();
            html.TagClose();

            // Registration happens only after the markup is written, using the href of the page
            // that links to the exhibit.
            outputContext.AddExhibit(this, GetParentHRef(parentForLinks), parent);
        }

        #endregion Public Methods
    }
}
