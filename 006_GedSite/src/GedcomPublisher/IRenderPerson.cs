using GedSite;
using CalnoVia.Genealogy;
using CalnoVia.Html;

namespace GedcomPublisher;

/// <summary>
/// Make person method visible to multiple classes
/// </summary>
public interface IRenderPerson
{
    void RenderPerson(Page page, HtmlBuilder html, Person person, bool pageBreak);
}
