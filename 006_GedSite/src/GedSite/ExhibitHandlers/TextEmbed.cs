/*
 * Renders a text exhibit inline as a div that holds the exhibit's prepared note, with one class
 * that also carries the parent's name in lower case.
 */
using CalnoVia.Genealogy;
using CalnoVia.Html;

namespace GedSite.ExhibitHandlers
{
    internal class TextEmbed : ExhibitHandler
    {
        public TextEmbed(OutputContext outputContext, FileCopier fileCopier)
            : base(outputContext, fileCopier)
        {
        }

        public override void Render(HtmlBuilder html, bool isFirst, IHasExhibits parent, IHasExhibits parentForLinks)
        {
            html.TagOpenStart("div").AttributeClass("gs-exh-text", "gs-exh-text-" + Parent.GetName().ToLower()).TagOpenEnd();
            html.Append(PrepareExhibitText(Exhibit.Note));
            html.TagClose();
        }
    }
}
