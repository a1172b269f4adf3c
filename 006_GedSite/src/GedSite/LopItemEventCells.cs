/*
 * Selects a person's event tags and writes them as HTML table cells for a list-of-persons table.
 * Initialize reads the enabled columns, builds the heading HTML once and builds the person and
 * event filters. GetDataCells must run for each person before AddDataCells, because it stores the
 * person and refills _tags, which RowCount and AddDataCells then read. With several matching
 * events, each table row gets one event's cells. With one or no events, cells are written only on
 * row 0, with a rowspan covering the rows.
 */
using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Criteria;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using CalnoVia.Utility;
using CalnoVia.Xml;
using System.Text;
using System.Xml;

namespace GedSite;

/// <summary>
/// Used by LOP items to show cells related to events
/// </summary>
internal sealed class LopItemEventCells : ILopItem
{
    #region Fields

    /// <summary>
    /// Decimal integer format used to number the gs-lop-c column classes in empty cells.
    /// </summary>
    private const string kFormatDecimal = "d";

    private List<TableColumn> _tableColumns;
    private string _headings;
    private OutputContext _oc;
    private TermAndOr _personFilter, _eventFilter;
    private int _minTags, _maxTags;
    /// <summary>
    /// Holds the events matched for the current person; GetDataCells clears and refills it on every
    /// call.
    /// </summary>
    private List<TagEvent> _tags;

    private PropertiesContext _pc;
    private int _firstColumn;
    /// <summary>
    /// Set by GetDataCells so AddDataCells can look up this person's participant entry in each
    /// event.
    /// </summary>
    private Person _person;
    private StartOfSentence _startOfSentence;
    /// <summary>
    /// Scratch buffer reused for every cell's formatted text; it is cleared before each use.
    /// </summary>
    private StringBuilder _sb;
    private SentenceItems _sentenceItems;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes an instance of LopItemEventCells
    /// </summary>
    public LopItemEventCells()
    {

    }

    #endregion

    #region Public Methods

    public int ColCount { get { return _tableColumns.Count; } }
    public int RowCount { get { return _tags.Count; } }
     
    /// <summary>
    /// Initializes the item
    /// </summary>
    /// <param name="outputContext">Output context</param>
    /// <param name="itemElement">Person event item XmlElement</param>
    /// <param name="firstColumn">First table column</param>
    public void Initialize(OutputContext outputContext, XmlElement itemElement, int firstColumn)
    {
        _oc = outputContext;
        _pc = outputContext.PropertiesContext;
        _firstColumn = firstColumn;

        _startOfSentence = new StartOfSentence(false);
        _sb = new StringBuilder();
        _tags = new List<TagEvent>(64);

        // Columns must be read before headings are built, since InitializeHeadings walks
        // _tableColumns.
        InitializeColumns(itemElement);
        InitializeHeadings();
        InitializeFilters(itemElement);
    }


    private void InitializeFilters(XmlElement itemElement)
    {
        // These bounds decide, in GetDataCells, whether the person's matched event count allows
        // the row.
        _minTags = _pc.File.GetValueInt(itemElement, "item.tag-filter-min-tags");
        _maxTags = _pc.File.GetValueInt(itemElement, "item.tag-filter-max-tags");
        _personFilter = GetFilter(itemElement, "criteria-tree");
        _eventFilter = GetFilter(itemElement, "criteria-tree-events");
    }

    /// <summary>
    /// Both branches return an AND-combined term; the one-argument constructor is used when the
    /// item has no element for the given key.
    /// </summary>
    private TermAndOr GetFilter(XmlElement itemElement, string key)
    {
        XmlElement element = itemElement.SelectSingleElement("p[@k='" + key + "']");
        if (element == null)
        {
            return new TermAndOr(true) { IsAnd = true };
        }
        else
        {
            return new TermAndOr(_pc, element, true) { IsAnd = true };
        }
    }

    private void InitializeColumns(XmlElement itemElement)
    {
        _tableColumns = new List<TableColumn>();
        const string tosca = "pe-item-tag-set-columns";
        const string tosc = "pe-item-tag-set-column";
        // Selects each column element nested in the columns group; disabled columns are skipped,
        // so ColCount counts only enabled ones.
        const string xpath = $"p[@k='{tosca}']/p[@k='{tosc}']";

        foreach (XmlElement columnElement in itemElement.GetNodeList(xpath))
        {
            bool enabled = _pc.File.GetValueBoolean(columnElement, "item.enabled");
            if (!enabled)
            {
                continue;
            }

            TableColumn tableColumn = new TableColumn(_oc, columnElement, "gs-lop");
            _tableColumns.Add(tableColumn);
        }

        _sentenceItems = _oc.SentenceItems;
    }

    private void InitializeHeadings()
    {
        StringBuilder sb = new StringBuilder();
        int column = _firstColumn;
        foreach (TableColumn tableColumn in _tableColumns)
        {
            string classs = HtmlUtility.GetAttribute(" class", tableColumn.Class);
            sb.Append($"<th{classs}>{tableColumn.Heading}</th>");
            column++;
        }
        
        _headings = sb.ToString();
    }

    /// <summary>
    /// Add heading cells to html
    /// </summary>
    public void AddHeadingCells(HtmlBuilder html)
    {
        html.Append(_headings);
    }

    /// <summary>
    /// Return true if one or more heading cells is not empty
    /// </summary>
    /// <returns></returns>
    public bool HasHeadingCells()
    {
        foreach (TableColumn tableColumn in _tableColumns)
        {
            if (!string.IsNullOrEmpty(tableColumn.Heading))
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Add person's data cells to the person's html.
    /// </summary>
    public void AddDataCells(HtmlBuilder html, int currentRow, int rowCount)
    {
        // Example with rowCount 4 and 3 tags: rows 0 to 2 each get one event's cells without
        // rowspan, and row 3 gets empty cells. With 1 tag, row 0 gets its cells with rowspan 4 and
        // later rows add nothing, since the spanned cells already cover them. With 0 tags, row 0
        // gets empty cells with rowspan 4.
        if (_tags.Count > 1)
        {
            if (currentRow < _tags.Count)
            {
                AddDataCells(html, _tags[currentRow], 1);
            }
            else
            {
                AddEmptyCells(html, 1);
            }
        }
        else if (currentRow == 0)
        {
            if (_tags.Count == 1)
            {
                AddDataCells(html, _tags[0], rowCount);
            }
            else
            {
                AddEmptyCells(html, rowCount);
            }
        }
    }
            
    private void AddDataCells(HtmlBuilder html, TagEvent tagEvent, int rowCount)
    {
        // The tag is set on the variable context first, so the sentence items formatted below
        // resolve against this event.
        _oc.SentenceDispatcher.VariableContext.Tag = tagEvent;

        for (int loop = 0; loop < _tableColumns.Count; loop++)
        {
            TableColumn tableColumn = _tableColumns[loop];
            List<IEmitter> items = tableColumn.Items;
            // A column without its own items falls back to sentence items chosen for the person,
            // the event and the person's participant entry.
            if (items == null)
            {
                Participant participant = tagEvent.Participants.Get(_person);
                items = _sentenceItems.GetItems(_person, tagEvent, participant);
            }

            html.TagOpenStart("td").AttributeClass(tableColumn.Class);
            if (rowCount > 1)
                html.Attribute("rowspan", rowCount.ToString());
            html.TagOpenEnd();

            _sb.Clear();
            _oc.FormatSentence(items, _sb);
            // Empty formatted text leaves an empty cell. Otherwise the start of the text is
            // adjusted using the column's capitalization setting.
            if (_sb.Length > 0)
            {
                _startOfSentence.CapitalizeFirstLetter = tableColumn.CapitalizeFirstLetter;
                _startOfSentence.AdjustSentenceStart(_sb);
                html.Append(_sb);
            }
            html.TagClose();
        }
    }

    private void AddEmptyCells(HtmlBuilder html, int rowCount)
    {
        // Empty cells are numbered from _firstColumn. For example, a first column of 2 and three
        // columns give classes gs-lop-c2, gs-lop-c3 and gs-lop-c4.
        string rowSpan = rowCount > 1 ? HtmlUtility.GetAttribute("rowspan", rowCount.ToString()) : "";
        int columnCount = _firstColumn;
        for (int loop = 0; loop < _tableColumns.Count; loop++)
        {
            html.AppendFormat("<td {0}class=\"gs-lop-c{1}\"></td>",
                rowSpan,
                columnCount.ToString(kFormatDecimal));

            columnCount++;
        }
    }

    /// <summary>
    /// Get person's data cells as a list of strings.
    /// </summary>
    /// <param name="person">Person to get data from.</param>
    /// <returns>True if person should be shown, false if not.</returns>
    public bool GetDataCells(Person person)
    {
        _person = person;
        _tags.Clear();

        // A person rejected by the person filter is checked with an empty tag list. The result is
        // then true only when _minTags is at most 0 and _maxTags is at least 0.
        if (!_personFilter.Evaluate(person))
        {
            return _tags.Count >= _minTags && _tags.Count <= _maxTags; ;
        }

        for (int i = 0; i < person.Tags.Count; )
        {
            Tag tag = person.Tags[i++];
            if (tag is TagEvent tagEvent)
            {
                Participant participant = tagEvent.Participants.Get(person);
                // An event is kept only if the output's person filter shows it for this
                // participant and the item's event filter also accepts it.
                if (_oc.PersonFilter.ShowTag(participant, tagEvent))
                {
                    if (_eventFilter.Evaluate(person, tagEvent))
                    {
                        _tags.Add(tagEvent);
                    }
                }
            }
        }

        return _tags.Count >= _minTags && _tags.Count <= _maxTags; ;
    }
    #endregion
}
