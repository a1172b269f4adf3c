/*
 * Renders a video exhibit as an HTML video element with controls, inside two wrapper divs and
 * below an optional title, then registers the exhibit with the output context.
 */
using CalnoVia.Genealogy;
using CalnoVia.Html;

namespace GedSite.ExhibitHandlers
{
    internal class VideoEmbed : ExhibitHandler
    {
        public VideoEmbed(OutputContext outputContext, FileCopier fileCopier)
            : base(outputContext, fileCopier)
        {
        }

        public override void Render(HtmlBuilder html, bool isFirst, IHasExhibits parent, IHasExhibits parentForLinks)
        {
            html.TagOpenStart("div").AttributeClass("gs-video").TagOpenEnd();
            html.TagOpenStart("div").AttributeClass("gs-mc").TagOpenEnd(); // Prevent assignment to parent margins.
            if (!string.IsNullOrEmpty(Exhibit.Title))
                html.TagOpenStart("div").AttributeClass("gs-video-title").TagOpenEnd().Append(Exhibit.Title).TagClose();
            // With preload="metadata", the browser fetches only the video's metadata until
            // playback starts.
            html.TagOpen("video", @"controls preload=""metadata""");
            html.Tag("source", string.Empty,
                HtmlUtility.GetAttribute("src", GedSitePaths.ExhibitFolderHRef + SiteFileName));
            html.TagClose();
            html.TagClose(); // div gs-mc
            html.TagClose(); // div gs-video
            // The registered link is the page address of parentForLinks, not of parent.
            outputContext.AddExhibit(this, GetParentHRef(parentForLinks), parent);
        }
    }
}
