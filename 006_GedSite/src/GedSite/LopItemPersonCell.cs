using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Criteria;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using CalnoVia.Xml;
using System.Text;
using System.Xml;

namespace GedSite;

/// <summary>
/// Used by LOP item to show the person's name.
/// </summary>
internal sealed class LopItemPersonCell : ILopItem
{
    #region Fields

    private Person _person;
    private TermAndOr _personFilter;
    private StartOfSentence _startOfSentence;
    private TableColumn _tableColumn;
    private string _tableColumnClass;
    private OutputContext _outputContext;        
    private StringBuilder _sb;

    #endregion

    #region Public Methods
        
    /// <summary>
    /// Initializes the item.
    /// </summary>
    /// <param name="outputContext">Output context.</param>
    /// <param name="item">Person cell item XmlElement.</param>
    public void Initialize(OutputContext outputContext, XmlElement item, int firstColumn)
    {
        _outputContext = outputContext;
        _tableColumn = new TableColumnPersonCell(outputContext, item, "gs-lop");
        _tableColumnClass = _tableColumn.Class;
        _personFilter = GetFilter(_outputContext.PropertiesContext, item, "criteria-tree");
        _startOfSentence = new StartOfSentence(false) { CapitalizeFirstLetter = _tableColumn.CapitalizeFirstLetter };
        _sb = new StringBuilder();
    }

    private static TermAndOr GetFilter(PropertiesContext pc, XmlElement itemElement, string key)
    {
        XmlElement element = itemElement.SelectSingleElement("p[@k='" + key + "']");
        if (element == null)
        {
            return new TermAndOr(true) { IsAnd = true };
        }
        else
        {
            return new TermAndOr(pc, element, true) { IsAnd = true };
        }
    }

    /// <summary>
    /// Get column count.
    /// </summary>
    public int ColCount { get { return 1; } }
    /// <summary>
    /// Get row count.
    /// </summary>
    public int RowCount { get { return 1; } }

    /// <summary>
    /// Add heading cells to html
    /// </summary>
    public void AddHeadingCells(HtmlBuilder html)
    {
        html
            .TagOpenStart("th")
                .AttributeClass(_tableColumnClass)
            .TagOpenEnd()
            .Append(_tableColumn.Heading)
            .TagClose();
    }

    /// <summary>
    /// Return true if one or more heading cells is not empty
    /// </summary>
    /// <returns></returns>
    public bool HasHeadingCells()
    {
        return !string.IsNullOrEmpty(_tableColumn.Heading);
    }

    /// <summary>
    /// Add person's name to person's HTML.
    /// </summary>
    public void AddDataCells(HtmlBuilder html, int currentRow, int rowCount)
    {
        if (currentRow != 0)
        {
            return;
        }
        List<IEmitter> items = _tableColumn.Items;

        html.TagOpenStart("td").AttributeClass(_tableColumnClass);
        if (rowCount > 1)
            html.Attribute("rowspan", rowCount);
        html.TagOpenEnd();

        if (_personFilter.Evaluate(_person))
        {
            _sb.Clear();
            _outputContext.FormatSentence(items, _sb);
            if (_sb.Length > 0)
            {
                _startOfSentence.AdjustSentenceStart(_sb);
                html.StringBuilder.Append(_sb);
            }
        }

        html.TagClose();
    }

    /// <summary>
    /// Get person's data cells as a list of strings.
    /// </summary>
    /// <param name="person">Person to get data from.</param>
    /// <returns>True if person should be shown, false if not.</returns>
    public bool GetDataCells(Person person)
    {
        _person = person;
        return true;
    }

    #endregion
}
