/*
 * Renders the same person-entry items as tables instead of lists. Wrappers opened through
 * containerState become table elements, and fields, lists, parents and tags become tr rows with a
 * label cell and a value cell, while the close logic still matches each open one-for-one. For the
 * child wrapper, OpenChildListContainer picks a table unless a non-grid container format is
 * configured, and EmitChild picks table rows or list items from the child list format.
 */
using CalnoVia.Html;
using CalnoVia.Text;
namespace GedSite;
public class FormatGrid : Format
{
    #region Methods: Container
    #region OpenContainer
    /// <summary>
    /// OpenContainer
    /// </summary>
    protected override void OpenContainer(FormatDataRecordType recordType)
    {
        // The same types as the base open a table classed gs-pan-table plus gs-pe- and the
        // lowercased type name.
        switch (recordType)
        {
            case FormatDataRecordType.Field:
            case FormatDataRecordType.List:
            case FormatDataRecordType.PersonParent:
            case FormatDataRecordType.Tag:
                html
                    .AppendLine()
                    .TagOpenStart(tag: "table")
                    .AttributeStart("class", "gs-pan-table").Append(" gs-pe-").Append(recordType.GetNameLower()).AttributeEnd()
                    .TagOpenEnd();
                break;

            case FormatDataRecordType.PersonChild:
                // Grid is the default here, so children render as a table unless another container
                // format is configured.
                OpenChildListContainer(html, ChildListFormat.Grid);
                break;
        }
    }
    #endregion
    #region CloseContainer
    /// <summary>
    /// CloseContainer
    /// </summary>
    protected override void CloseContainer(FormatDataRecordType recordType)
    {
        switch (recordType)
        {
            case FormatDataRecordType.Field:
            case FormatDataRecordType.List:
            case FormatDataRecordType.PersonChild:
            case FormatDataRecordType.PersonParent:
            case FormatDataRecordType.Tag:
                html.TagClose();
                break;
        }
    }
    #endregion
    #endregion
    #region Methods: Emit
    #region EmitChild
    /// <summary>
    /// EmitChild
    /// </summary>
    protected override void EmitChild(FormatDataPersonChild child)
    {
        // Rows are used for the default or grid format, matching the table container chosen for
        // those formats; other formats get list items.
        if (_childListFormat.IsDefault() || _childListFormat.IsGrid())
        {
            EmitChildGrid(child);
        }
        else
        {
            EmitChildList(child);
        }
    }
    #endregion
    #region EmitField
    /// <summary>
    /// EmitField
    /// </summary>
    protected override void EmitField(FormatDataField field)
    {
        EmitLabelValue(field.Label, field.Value, field.CssClass);
    }
    /// <summary>
    /// The label cell is always written, even when empty; the value cell is omitted when the value
    /// is empty, leaving a one-cell row.
    /// </summary>
    private void EmitLabelValue(string label, string value, string cssClass)
    {
        html
            .AppendLine()
            .TagOpenStart(tag: "tr")
            .AttributeClass(cssClass)
            .TagOpenEnd();
        html
            .AppendLine()
            .TagOpenStart(tag: "td")
            .AttributeClass("gs-pan-td", "gs-pe-label")
            .TagOpenEnd()
            .Append(label)
            .TagClose();
        if (!value.IsNullOrEmpty())
        {
            html
                .AppendLine()
                .TagOpenStart(tag: "td")
                .AttributeClass("gs-pan-td", "gs-pe-value")
                .TagOpenEnd()
                .Append(value)
                .TagClose();
        }
        html.TagClose();
    }
    #endregion
    #region EmitList
    /// <summary>
    /// EmitList
    /// </summary>
    protected override void EmitList(FormatDataList list)
    {
        // Same separator rule as the base: the separator goes only between values.
        var separator = list.GetSeparator();
        html
            .TagOpenStart(tag: "tr")
            .AttributeClass(cssClass: list.CssClass)
            .TagOpenEnd();
        html
            .TagOpenStart(tag: "td")
            .AttributeClass("gs-pan-td", "gs-pe-label")
            .TagOpenEnd()
            .Append(list.Label)
            .TagClose();
        html
            .TagOpenStart(tag: "td")
            .AttributeClass("gs-pan-td", "gs-pe-value")
            .TagOpenEnd();
        bool first = false;
        foreach (string value in list.Values)
        {
            if (first)
            {
                html.Append(separator);
            }
            else
            {
                first = true;
            }
            html.Append(value);
        }
        html.TagClose();
        html.TagClose();
    }
    #endregion
    #region EmitParent
    /// <summary>
    /// EmitParent
    /// </summary>
    protected override void EmitParent(FormatDataPersonParent parent)
    {
        // A plain tr with no class; its cells are the label, then the value holding the person
        // markup.
        html.TagOpen("tr");
        html
            .TagOpenStart(tag: "td")
            .AttributeClass("gs-pan-td", "gs-pan-td-label", "gs-pe-parent-label")
            .TagOpenEnd()
            .Append(GetParentLabel(parent))
            .TagClose();
        html
            .TagOpenStart(tag: "td")
            .AttributeClass("gs-pan-td", "gs-pan-td-value", "gs-pe-parent-value")
            .TagOpenEnd();
        EmitPerson(parent, "gs-pe-parent-name", true);
        html.TagClose();
        html.TagClose();
    }
    #endregion
    #region EmitTag
    /// <summary>
    /// EmitTag
    /// </summary>
    protected override void EmitTag(FormatDataTag tag)
    {
        // Tags whose group is exactly Internal, compared case-sensitively, get an empty label cell
        // and an extra gs-pan-td-internal class on the value cell; other tags pass an empty class
        // entry.
        bool internalGroup = tag.TagGroup.Equals("Internal");

        html
            .TagOpenStart(tag: "tr")
            .AttributeClass("gs-tag", tag.CssClass)
            .TagOpenEnd();
        html
            .TagOpenStart(tag: "td")
            .AttributeClass("gs-pan-td", "gs-pan-td-label")
            .TagOpenEnd();
        if (!internalGroup)
        {
            // Principal participants show the tag's label; others show their own participant
            // label.
            if (tag.Participant.IsPrincipal)
            {
                html.Append(tag.Label);
            }
            else
            {
                html.Append(tag.Participant.Label);
            }
        }
        html.TagClose();
        html
            .TagOpenStart(tag: "td")
            .AttributeClass("gs-pan-td", "gs-pan-td-value", internalGroup ? "gs-pan-td-internal" : "")
            .TagOpenEnd();
        // Prefix exhibits are appended directly before the sentence, outside the end-of-sentence
        // handling.
        AppendExhibits(tag.PrefixExhibits, true);
        var beginLength = html.Length;
        html.Append(tag.Sentence);
        EmitCitationReferences(tag.CitationReferences);
        // Suffix exhibits follow the base rule: a plain append only when the sentence and
        // references added nothing.
        AppendExhibits(tag.SuffixExhibits, html.Length == beginLength);

        html.TagClose();
        html.TagClose();
    }
    #endregion
    #endregion
}
