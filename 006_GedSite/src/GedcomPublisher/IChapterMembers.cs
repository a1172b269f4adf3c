using GedSite;
using CalnoVia.Genealogy;
using CalnoVia.Html;

namespace GedcomPublisher;

/// <summary>
/// Common functionality for external chapter and anecestor chapters
/// </summary>
internal interface IChapterMembers
{
    /* ************************************************************ */
    /* Number of people in collection                               */
    /* ************************************************************ */
    int AddPeople(MemberSelectionPriority priority);

    void AssignSequenceNumbers();

    int Count { get; }

    int PageId { get; }

    int PersonPageId { get; }

    void RenderPeople(Page page, HtmlBuilder html, IRenderPerson renderer, int pageId);
}
