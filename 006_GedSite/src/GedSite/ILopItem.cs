using CalnoVia.Genealogy;
using CalnoVia.Html;
using System.Xml;

namespace GedSite;

/// <summary>
/// One item of a list of people: a set of columns of the list's table, filled person by person.
/// </summary>
internal interface ILopItem
{
    int ColCount { get; }

    int RowCount { get; }

    void Initialize(OutputContext outputContext, XmlElement item, int firstColumn);

    void AddHeadingCells(HtmlBuilder html);

    bool HasHeadingCells();

    /// <summary>Reads the item's data for a person; false when the person has none to show.</summary>
    bool GetDataCells(Person person);

    void AddDataCells(HtmlBuilder html, int currentRow, int rowCount);
}
