/*
 * Renders a text exhibit as an icon link to a page of its own, creating that page on first use.
 * MakeTextPage writes one page per exhibit ID and reuses the file if it already exists. While
 * building the page, it swaps a fresh citation context and a null subject into the shared output
 * context, then restores them in a finally block, so citations on the text page are numbered apart
 * from the calling page. Render then registers the exhibit and its page address with the output
 * context.
 */
using System.IO;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Utility;

namespace GedSite.ExhibitHandlers
{
    internal class TextLink : ExhibitHandler
    {
        public TextLink(OutputContext outputContext, FileCopier fileCopier)
            : base(outputContext, fileCopier)
        {
        }

        public override void Render(HtmlBuilder html, bool isFirst, IHasExhibits parent, IHasExhibits parentForLinks)
        {
            // The page is built first, so its href is known when the link is written.
            string href = MakeTextPage(html);
            html.TagOpen("a", HtmlUtility.GetAttribute("href", href));
            html.Tag("img", string.Empty,
                     HtmlUtility.GetAttribute("alt", string.Empty),
                     HtmlUtility.GetAttribute("src", GedSitePaths.StylesFolderHRef + GedIcon.GetIconFilename("dummy.txt")),
                     HtmlUtility.GetTitleAttribute(Exhibit.Title));
            html.TagClose();
            outputContext.AddExhibit(this, href, parent);
        }

        private string MakeTextPage(HtmlBuilder parentHtml)
        {
            // The name depends only on the exhibit ID, so every parent of the same exhibit links
            // to the one page.
            string fileName = string.Format(GedSitePaths.ExhibitPageNameFormat, Exhibit.ID);
            string exhibitPagePath = Path.Combine(linkedPagesFolderPath, fileName);
            // An existing page file is kept, not rewritten.
            if (!File.Exists(exhibitPagePath))
            {
                // The caller's citation state is saved so that the finally block can restore it
                // even if building or writing the page throws.
                int oldCitationContextId = outputContext.CitationContextId;
                CitationReferences oldCitationReferences = outputContext.CitationReferences;
                try
                {
                    // Unassociated context, so citations are numbered independently from the embedded one.
                    outputContext.CitationContextId = -1;
                    outputContext.CitationReferences = new CitationReferences(outputContext.CitationRepositories);
                    // This null subject is popped again in the finally block.
                    outputContext.SubjectPush(null);
                    log.Info(kCreatingExhibitPageFormat, fileName);
                    var page = new Page(outputContext)
                        {
                            PageSet = outputContext.PageSets["pageset-standard"],
                            Title = Exhibit.Title,
                            FileName = fileName
                        };
                    page.Html.IsXHtml = parentHtml.IsXHtml;
                    // Adds a canonical link for the exhibit page to its head.
                    page.ExtraHead += outputContext.CanonicalUrl.GetLink(GedSitePaths.ExhibitPagesFolderName, page.FileName);
                    var html = new HtmlBuilder { IsXHtml = parentHtml.IsXHtml };
                    html.TagOpenStart("div").AttributeClass("gs-exh-text", "gs-exh-text-link", "gs-exh-text-" + Parent.GetName().ToLower()).TagOpenEnd();
                    html.Append(PrepareExhibitText(Exhibit.Note));
                    html.TagClose();

                    // Emits the citations gathered while preparing the note, taken from the fresh
                    // reference list.
                    GedcomPublisher.Chapter.EmitCitationList(outputContext, html);

                    page.Content.Append(html.StringBuilder);
                    ((PageSet)page.PageSet).RenderPage(page);
                    // The fully rendered page, not just its content, is written to the file.
                    FileUtility.WriteAllText(exhibitPagePath, page.Html.StringBuilder);
                }
                finally
                {
                    outputContext.CitationContextId = oldCitationContextId;
                    outputContext.CitationReferences = oldCitationReferences;
                    outputContext.SubjectPop();
                }
            }
            else
                log.Debug(kExhibitPageExistsFormat, fileName);
            // Returned on both paths, so a reused page gets the same link.
            return GedSitePaths.ExhibitPagesFolderHRef + fileName;
        }
    }
}
