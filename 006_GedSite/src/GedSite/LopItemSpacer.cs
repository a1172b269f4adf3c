using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Utility;
using System.Reflection;
using System.Xml;

namespace GedSite;

/// <summary>
/// Used by LOP to show one or more blank cells for spacing between LOP items.
/// </summary>
internal sealed class LopItemSpacer : ILopItem
{
    #region Fields

    private const string kFormatDecimal = "d";
    private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
    private int _firstColumn;
    private string _heading;

    #endregion

    #region Properties

    /// <summary>
    /// Get column count.
    /// </summary>
    public int ColCount { get { return 1; } }
    /// <summary>
    /// Get row count.
    /// </summary>
    public int RowCount { get { return 1; } }

    #endregion

    #region Public Methods

    /// <summary>
    /// Initializes the spacer item
    /// </summary>
    /// <param name="outputContext">Output context</param>
    /// <param name="item">Spacer item XmlElement</param>
    /// <param name="firstColumn">First table column</param>
    public void Initialize(OutputContext outputContext, XmlElement item, int firstColumn)
    {
        _firstColumn = firstColumn;
        _heading = $"<th class=\"gs-lop-spacer gs-lop-c{firstColumn.ToString(kFormatDecimal)}\"></th>";
        log.Info("Sentence = <na>");
    }

    /// <summary>
    /// Add heading cells to html
    /// </summary>
    public void AddHeadingCells(HtmlBuilder html)
    {
        html.Append(_heading);
    }

    /// <summary>
    /// Return true if one or more heading cells is not empty
    /// </summary>
    /// <returns></returns>
    public bool HasHeadingCells()
    {
        return false;
    }

    /// <summary>
    /// Add cell to html for LOP.
    /// </summary>
    public void AddDataCells(HtmlBuilder html, int currentRow, int rowCount)
    {
        if (currentRow != 0)
        {
            return;
        }

        string rowSpan = string.Empty;
        if (rowCount > 1)
            rowSpan = HtmlUtility.GetAttribute(" rowspan", rowCount.ToString(kFormatDecimal));

        html.AppendFormat("<td class=\"gs-lop-spacer gs-lop-c{0}\"{1}></td>",
            _firstColumn.ToString(kFormatDecimal),
            rowSpan);
    }

    /// <summary>
    /// Get person's data cells as a list of strings.
    /// </summary>
    /// <param name="person">Person to get data from</param>
    /// <returns>True if person should be shown, false if not</returns>
    /// <remarks>The blank space between LOP items will always be displayed.</remarks>
    public bool GetDataCells(Person person)
    {
        return true;
    }

    #endregion
}
