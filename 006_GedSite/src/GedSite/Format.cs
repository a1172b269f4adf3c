/*
 * Renders one person entry as HTML. RenderPerson keeps the builder, subject and items in fields,
 * opens the entry div, and for each item sets containerState to the item's container type before
 * Dispatch calls the matching Emit method. The Changed handler of containerState closes the
 * element for the previous type and opens one for the new type, so wrapper lists come from state
 * changes; EmitFamilyChildren and EmitParents switch it to PersonChild or PersonParent and back to
 * None around their rows. Initialize must run first, since it sets the contexts, subscribes that
 * handler and loads the label strings. Virtual open, close and emit methods let subclasses change
 * the markup.
 */
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using System;
using System.Collections.Generic;
using System.Text;
namespace GedSite;

public partial class Format
{
    // Fields: Constants
    //===================

    /// <summary>
    /// The delimiter between an item's label and its value.
    /// </summary>
    protected readonly string kItemLabelDelimiter = ": "; // Label delimiter
    /// <summary>
    /// EmitField checks whether a label already ends with this character, and if so writes only a
    /// space instead of the full delimiter.
    /// </summary>
    protected readonly char kItemLabelDelimiterChar = ':';
    // Fields: Static
    //===============
    private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());

    // Fields: Non-Static
    //===================
    protected OutputContext _oc;
    protected PropertiesContext _pc;
    protected ChildListFormat _childListFormat;
    protected IHtmlBuilder html;
    protected EndOfSentenceForCitations citationEndOfSentence;
    protected EndOfSentenceForExhibits exhibitEndOfSentence;
    protected IEnumerable<IFormatData> currentItems;
    /// <summary>
    /// The person being rendered, replaced by each RenderPerson call; PersonStart, EmitSummary,
    /// EmitCitationReferences and EmitSubjectName read it.
    /// </summary>
    protected FormatDataPersonSubject subject;
    protected string idPrefix;
    protected string[] childLabels;
    protected string[] genderLabels;
    /// <summary>
    /// Index 0 holds the living text and index 1 the not-living text, the order GetLiving selects
    /// by.
    /// </summary>
    protected string[] livingStates;
    protected string[] parentLabels;
    /// <summary>
    /// Already wrapped in a gs-child-ind span by Initialize, so EmitPerson appends it as ready
    /// markup.
    /// </summary>
    protected string childrenIndicator;
    protected string primaryIndicator;
    /// <summary>
    /// Keyed by a parent's Label; GetCustomParentLabel looks a label up here before falling back to
    /// a generic suffix.
    /// </summary>
    protected ParentRelationshipSets customLabelSets;
    /// <summary>
    /// The container type whose wrapper element is currently open; None, and any type outside the
    /// switches in OpenContainer and CloseContainer, means no wrapper element is written for it.
    /// </summary>
    protected StateChange<FormatDataRecordType> containerState;

    #region GetFormatFilePath
    /// <summary>
    /// Resolves fileName inside the Scripts\Format subfolder of the properties folder set.
    /// </summary>
    public static string GetFormatFilePath(PropertiesContext propertiesContext, string fileName)
    {
        return propertiesContext.FolderSet.NewFolderSetForSubFolder("Scripts\\Format", false).GetFilePath(fileName);
    }
    #endregion
    #region Initialize
    /// <summary>
    /// Initialize
    /// </summary>
    public void Initialize(OutputContext outputContext, ChildListFormat childListFormat)
    {
        // _pc must be assigned before any GetStringsValue call below, because GetStringsValue
        // reads strings through it.
        _oc = outputContext;
        _pc = outputContext.PropertiesContext;
        _childListFormat = childListFormat;

        // Container State
        containerState = new(FormatDataRecordType.None);
        containerState.Changed += ContainerState_Changed;

        // Strings
        idPrefix = GetStringsValue(key: "strings-person-entry.id-prefix");
        var clausePunctuation = GetStringsValue(key: "strings-sentences.clause-punctuation");
        var sentencePunctuation = GetStringsValue(key: "strings-sentences.sentence-punctuation");
        // Citations and exhibits get separate end-of-sentence objects, built from the same clause
        // and sentence punctuation strings.
        citationEndOfSentence = new(clausePunctuation, sentencePunctuation);
        exhibitEndOfSentence = new(clausePunctuation, sentencePunctuation);
        // Entry order must stay male, female, unknown, the order GetStringByGender indexes by; the
        // same holds for genderLabels and parentLabels.
        childLabels =
        [
            GetStringsValue(key: "strings-child.m"),
            GetStringsValue(key: "strings-child.f"),
            GetStringsValue(key: "strings-child.u"),
        ];
        genderLabels =
        [
            GetStringsValue(key: "strings-gender.m"),
            GetStringsValue(key: "strings-gender.f"),
            GetStringsValue(key: "strings-gender.u"),
        ];
        var living = GetStringsValue(key: "strings-living.t");
        var notLiving = GetStringsValue(key: "strings-living.f");
        // Order is living then not living, matching GetLiving; both are capitalized here so
        // callers need not.
        livingStates =
        [
            living.Capitalize(),
            notLiving.Capitalize(),
        ];
        // The third entry serves unknown or unrecognized gender and is also the generic suffix for
        // custom labels that have no set.
        parentLabels =
        [
            GetStringsValue(key: "strings-person-entry.father-label"),
            GetStringsValue(key: "strings-person-entry.mother-label"),
            GetStringsValue(key: "strings-person-entry.parent-label"),
        ];
        childrenIndicator = GetStringsValue(key: "strings-child.has-children").Wrap(begin: "<span class=\"gs-child-ind\">", end: "</span>");
        primaryIndicator = GetStringsValue(key: "strings-person-entry.primary-indicator");
        // Built from the properties context; GetCustomParentLabel looks labels up in it.
        customLabelSets = new ParentRelationshipSets(_pc);
    }
    #endregion
    // Methods
    //=========
    #region Mehods: Container
    #region RecordTypeForContainer
    /// <summary>
    /// RecordTypeForContainer
    /// </summary>
    public virtual FormatDataRecordType RecordTypeForContainer(IFormatData formatData)
    {
        // Clear container when new one start
        if (formatData is FormatDataNewContainer || formatData is FormatDataList { OpenNewContainer: true })
        {
            // Resetting to None closes the current wrapper; RenderPerson then sets the item's own
            // type, which opens a fresh wrapper even if it matches the one just closed. For
            // example Field, Field, then a List with OpenNewContainer gives two separate ul
            // elements.
            containerState.SetValue(FormatDataRecordType.None);
        }

        // Return type for container open and close
        var recordType = formatData.RecordType;
        // Mapping List to Field lets a list row share the wrapper of neighboring fields instead of
        // starting its own; every other type is returned unchanged.
        switch (recordType)
        {
            case FormatDataRecordType.List:
                return FormatDataRecordType.Field; // List items are rendered as Field containers
            default:
                return recordType;
        }
    }
    #endregion
    #endregion
    #region Methods: Container: Routing
    #region ContainerState_Changed
    void ContainerState_Changed(object sender, StateChangedEventArgs<FormatDataRecordType> e)
    {
        // Close comes before open so the previous wrapper's end tag is written before the new
        // start tag, keeping wrappers as siblings rather than nested.
        CloseContainer(e.PreviousValue);
        OpenContainer(e.Value);
    }
    #endregion
    #endregion
    #region Methods: Container: Open
    #region OpenContainer
    /// <summary>
    /// OpenContainer
    /// </summary>
    protected virtual void OpenContainer(FormatDataRecordType recordType)
    {
        // Field, List, PersonParent and Tag get a ul whose class adds gs-pe- plus the lowercased
        // type name; PersonChild uses the child list form; any other type writes nothing.
        switch (recordType)
        {
            case FormatDataRecordType.Field:
            case FormatDataRecordType.List:
            case FormatDataRecordType.PersonParent:
            case FormatDataRecordType.Tag:
                html
                    .AppendLine()
                    .TagOpenStart(tag: "ul")
                    .AttributeStart("class", "gs-pe-ul").Append(" gs-pe-").Append(recordType.GetNameLower()).AttributeEnd()
                    .TagOpenEnd();
                break;

            case FormatDataRecordType.PersonChild:
                OpenChildListList(html);
                break;
        }
    }
    #endregion
    #region CloseContainer
    /// <summary>
    /// CloseContainer
    /// </summary>
    protected virtual void CloseContainer(FormatDataRecordType recordType)
    {
        // One element is closed for every type OpenContainer opens one for, so each open is
        // matched; other types write nothing.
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
    #region OpenChildListContainer
    protected void OpenChildListContainer(IHtmlBuilder html, ChildListFormat defaultFormat)
    {
        // With no child list format configured the caller's default applies; otherwise only the
        // container bits of the configured format decide the shape.
        var format = _childListFormat.IsDefault() ? defaultFormat : _childListFormat & ChildListFormat.ContainerMask;
        // Any value other than Grid, including the default branch, falls back to a list.
        switch (format)
        {
            case ChildListFormat.Grid:
                OpenChildListGrid(html);
                break;

            case ChildListFormat.List:
            default:
                OpenChildListList(html);
                break;
        }
    }
    #endregion
    #region OpenChildListGrid
    private void OpenChildListGrid(IHtmlBuilder html)
    {
        html
            .AppendLine()
            .TagOpenStart(tag: "table")
            .AttributeStart("class", "gs-pan-table").Append(" gs-pe-").Append("personchild").AttributeEnd()
            .TagOpenEnd();
    }
    #endregion
    #region OpenChildListList
    private void OpenChildListList(IHtmlBuilder html)
    {
        // Numbered child formats get an ordered list so the browser numbers the children.
        var container = _childListFormat.IsNumbered() ? "ol" : "ul";
        html
            .AppendLine()
            .TagOpenStart(tag: container)
            .AttributeStart("class", "gs-pe-ul").Append(" gs-pe-").Append("personchild").AttributeEnd()
            .TagOpenEnd();
    }
    #endregion
    #endregion
    #region Methods: Rendering
    #region RenderPerson
    /// <summary>
    /// RenderPerson
    /// </summary>
    public void RenderPerson(Page page, HtmlBuilder html, FormatDataPersonSubject subject, List<IFormatData> items)
    {
        // These fields are shared by every Emit method and stay set after the call returns until
        // the next call replaces them.
        this.html = html;
        this.subject = subject;
        currentItems = items;

        try
        {
            PersonStart();

            // Container state is updated before dispatch so the wrapper for each item is open
            // before its markup is written.
            for (int i = 0; i < items.Count; i++)
            {
                IFormatData item = items[i];
                var recordType = RecordTypeForContainer(item);
                containerState.SetValue(recordType);
                Dispatch(item);
            }

            // Close any remaining container elements
            containerState.SetValue(FormatDataRecordType.None);

            // The reset to None just above closes the last wrapper before PersonEnd closes the
            // entry div.
            PersonEnd();
        }
        catch (Exception)
        {
            // Only the subject ID is logged here; throw; rethrows the same exception with its
            // stack trace.
            log.Error($"Error formatting Person Entry for ID #{subject.ID}");
            throw;
        }
    }
    #endregion
    #region PersonStart
    void PersonStart()
    {
        // The attribute stays open until AttributeEnd so the optional page-break marker lands
        // inside the same start tag.
        html
            .AppendLine()
            .TagOpenStart(tag: "div")
            .AttributeId(prefix: "i", id: subject.ID)
            .AttributeStart("class", "gs-pe");
        if (subject.PageBreak)
        {
            html.AttributeAdd(name: "gs-page-break", value: " ");
        }
        html.AttributeEnd();
        html.TagOpenEnd();
    }
    #endregion
    #region PersonEnd
    void PersonEnd()
    {
        // Closes the div opened by PersonStart; wrappers must already be closed, which
        // RenderPerson ensures by resetting the state first.
        html.TagClose()
            .AppendLine();
    }
    #endregion

    #region GetChildLabel
    /// <summary>
    /// GetChildLabel
    /// </summary>
    protected string GetChildLabel(FormatDataPersonChild child)
    {
        // An explicit label wins; otherwise the gendered default child label is used.
        var label = child.Label;
        if (label.IsNullOrEmpty())
        {
            label = GetStringByGender(childLabels, child.Gender);
        }
        // The primary marker is appended only when both ShowPrimary and IsPrimary are true.
        if (child.ShowPrimary && child.IsPrimary)
        {
            label += primaryIndicator;
        }
        return label;
    }
    #endregion
    #region GetGender
    /// <summary>
    /// GetGender
    /// </summary>
    protected string GetGender(char gender)
    {
        return GetStringByGender(genderLabels, gender);
    }
    #endregion
    #region GetLiving
    /// <summary>
    /// GetLiving
    /// </summary>
    protected string GetLiving(bool living)
    {
        // true maps to index 0 and false to index 1.
        return livingStates[living ? 0 : 1];
    }
    #endregion
    #region GetParentLabel
    /// <summary>
    /// GetParentLabel
    /// </summary>
    protected string GetParentLabel(FormatDataPersonParent parent)
    {
        // Custom label?
        string label = GetCustomParentLabel(parent);
        // An empty custom result, including when the parent has no Label, falls back to the
        // gendered default label.
        if (label.IsNullOrEmpty())
        {
            // No, default labels
            label = GetStringByGender(parentLabels, parent.Gender);
        }
        // Primary indicator
        if (parent.ShowPrimary && parent.IsPrimary)
        {
            label += primaryIndicator;
        }
        return label;
    }
    private string GetCustomParentLabel(FormatDataPersonParent parent)
    {
        if (parent.Label.IsNullOrEmpty())
        {
            return string.Empty;
        }
        // A known label set picks its gendered entry: 'F' gives Mother, 'M' gives Father, and any
        // other gender, including 'U', gives Parent.
        if (customLabelSets.TryGetValue(parent.Label, out ParentRelationshipSet labels))
        {
            if (parent.Gender == 'F')
            {
                return labels.Mother;
            }
            else if (parent.Gender == 'M')
            {
                return labels.Father;
            }
            return labels.Parent;
        }
        else
        {
            // An unknown label becomes a prefix to the gendered default; for example a Label of
            // Adoptive with gender 'F' yields Adoptive, a space, then the configured mother label.
            var suffix = GetStringByGender(parentLabels, parent.Gender);
            return parent.Label + " " + suffix;
        }
    }
    #endregion
    #region GetStringByGender
    /// <summary>
    /// GetStringByGender
    /// </summary>
    protected static string GetStringByGender(string[] strings, char gender)
    {
        // Assuming ordering of 'M', 'F', 'U'.
        int index = "MFU".IndexOf(gender); // 0, 1, 2 or -1
        // Matching is case-sensitive: 'F' gives index 1, while 'f' or any other character gives -1
        // and falls to the third entry, so strings needs at least three elements.
        if (index != -1)
        {
            return strings[index];
        }
        else
        {
            return strings[2];
        }
    }
    #endregion
    #region GetStringsValue
    /// <summary>
    /// GetStringsValue
    /// </summary>
    protected string GetStringsValue(string key)
    {
        return _pc.GetStringsValue(key);
    }
    #endregion
    #endregion
    #region Methods: Emit
    #region Dispatch
    /// <summary>
    /// Dispatch
    /// </summary>
    private void Dispatch(IFormatData item)
    {
        // Failures are logged with the record type and rethrown, so RenderPerson's handler then
        // logs the subject ID as well.
        try
        {
            switch (item.RecordType)
            {
                case FormatDataRecordType.CitationList:
                    EmitCitationList(item as FormatDataCitationList);
                    break;
                case FormatDataRecordType.Exhibits:
                    EmitExhibits(item as FormatDataExhibits);
                    break;
                case FormatDataRecordType.Family:
                    EmitFamily(item as FormatDataFamily);
                    break;
                case FormatDataRecordType.Field:
                    EmitField(item as FormatDataField);
                    break;
                case FormatDataRecordType.Summary:
                    EmitSummary(item as FormatDataSummary);
                    break;
                case FormatDataRecordType.Heading:
                    EmitHeading(item as FormatDataHeading);
                    break;
                case FormatDataRecordType.List:
                    EmitList(item as FormatDataList);
                    break;
                case FormatDataRecordType.ParentSection:
                    EmitParents(item as FormatDataParentSection);
                    break;
                case FormatDataRecordType.SubjectName:
                    EmitSubjectName(item as FormatDataSubjectName, subject);
                    break;
                case FormatDataRecordType.Tag:
                    EmitTag(item as FormatDataTag);
                    break;
                case FormatDataRecordType.Text:
                    EmitText(item as FormatDataText);
                    break;
                // None items produce no output; unknown types are logged and skipped rather than
                // thrown.
                case FormatDataRecordType.None:
                    break;
                default:
                    log.Error(string.Format("Unexpected FormatRecordType '{0}'", item.RecordType.ToString()));
                    break;
            }
        }
        catch (Exception exception)
        {
            log.Error(string.Format("Error '{0}' emitting FormatRecordType '{1}'", exception.Message, item.RecordType.GetName()));
            throw;
        }
    }
    #endregion

    #region EmitCitationList
    /// <summary>
    /// EmitCitationList
    /// </summary>
    protected virtual void EmitCitationList(FormatDataCitationList citationList)
    {
        // The gs-embed-before attribute is added only when requested, before the class attribute
        // is closed.
        html
            .AppendLine()
            .TagOpenStart(tag: "ol")
            .AttributeStart("class", "gs-cite-list");
        if (citationList.EmbedBefore)
        {
            html.AttributeAdd(name: "gs-embed-before", value: " ");
        }
        html
            .AttributeEnd()
            .TagOpenEnd();
        // Each citation becomes a list item whose id is its Target and whose content is its Text.
        foreach (var citation in citationList.Citations)
        {
            html
                .TagOpenStart(tag: "li")
                .AttributeClass("gs-cite-item")
                .AttributeId(citation.Target)
                .TagOpenEnd()
                .Append(citation.Text)
                .TagClose();
        }
        html.TagClose();
    }
    #endregion
    #region EmitCitationReferences
    /// <summary>
    /// EmitCitationReferences
    /// </summary>
    protected virtual void EmitCitationReferences(IReadOnlyList<FormatDataCitationReference> citationReferences)
    {
        // A null or empty reference list writes nothing, not even the open and close markers.
        if (citationReferences == null || citationReferences.Count == 0)
        {
            return;
        }
        // References are assembled in a separate builder so the finished string can be handed to
        // citationEndOfSentence together with the main StringBuilder, rather than appended through
        // html.
        var referenceBuilder = new HtmlBuilder(new StringBuilder(512));
        int index = 0;
        referenceBuilder.Append(PersonEntryCitation.ReferencesOpen);
        foreach (var citationReference in citationReferences)
        {
            // index++ > 0 is false only on the first pass, so separators go between links; for
            // numbers 2 and 7 the result is open, link 2, separator, link 7, close.
            if (index++ > 0)
            {
                referenceBuilder.Append(PersonEntryCitation.ReferenceSeparator);
            }
            referenceBuilder.Append(PersonEntryCitation.GetLink(subject.ID, citationReference.Number));
        }
        referenceBuilder.Append(PersonEntryCitation.ReferencesClose);
        citationEndOfSentence.AddEndingText(html.StringBuilder, referenceBuilder.ToString());
    }
    #endregion
    #region EmitFamily
    /// <summary>
    /// EmitFamily
    /// </summary>
    protected virtual void EmitFamily(FormatDataFamily family)
    {
        // Order inside the family div is heading, note, children, then exhibits.
        html
            .AppendLine()
            .TagOpenStart(tag: "div")
            .AttributeClass(cssClass: "gs-pe-family")
            .TagOpenEnd();
        EmitFamilyHeading(family);
        EmitFamilyNote(family);
        EmitFamilyChildren(family);
        EmitExhibits(family.Exhibits);
        html.TagClose();
    }
    #endregion
    #region EmitFamilyChildren
    /// <summary>
    /// EmitFamilyChildren
    /// </summary>
    protected virtual void EmitFamilyChildren(FormatDataFamily family)
    {
        // With no children, container state is left alone and no child list is written.
        if (family.Children.Count > 0)
        {
            // Switching to PersonChild closes whatever wrapper is open and opens the child list
            // inside the family div; the reset to None afterwards closes it before EmitFamily
            // closes the div.
            containerState.SetValue(FormatDataRecordType.PersonChild);
            for (int x = 0; x < family.Children.Count; x++)
            {
                FormatDataPersonChild child = family.Children[x];
                EmitChild(child);
            }
            containerState.SetValue(FormatDataRecordType.None);
        }
    }
    #endregion
    #region EmitChild
    /// <summary>
    /// EmitChild
    /// </summary>
    protected virtual void EmitChild(FormatDataPersonChild child)
    {
        // The base form always writes list items; FormatGrid overrides this to choose table rows.
        EmitChildList(child);
    }
    #region EmitChildGrid
    /// <summary>
    /// EmitChildGrid
    /// </summary>
    protected void EmitChildGrid(FormatDataPersonChild child)
    {
        // One table row per child, for use inside the table opened by OpenChildListGrid.
        html
            .TagOpenStart(tag: "tr")
            .AttributeClass(cssClass: "gs-pe-personchild")
            .TagOpenEnd();
        // Number
        if (_childListFormat.IsNumbered())
        {
            html
                .TagOpenStart(tag: "td")
                .AttributeClass("gs-pan-td", "gs-pan-td-index")
                .TagOpenEnd()
                .Append(child.Number)
                .Append('.')
                .TagClose();
        }

        // Label
        html
            .TagOpenStart(tag: "td")
            .AttributeClass("gs-pan-td", "gs-pan-td-label")
            .TagOpenEnd()
            .Append(GetChildLabel(child))
            .TagClose();

        // The value cell wraps the name, children indicator and lifespan written by EmitPerson.
        html
            .TagOpenStart(tag: "td")
            .AttributeClass("gs-pan-td", "gs-pan-td-value")
            .TagOpenEnd();
        EmitPerson(child, "gs-pe-child-name", true);
        html.TagClose();

        html.TagClose();
    }
    #endregion
    #region EmitChildList
    /// <summary>
    /// EmitChildList
    /// </summary>
    protected void EmitChildList(FormatDataPersonChild child)
    {
        // One list item per child inside the ul or ol opened for PersonChild.
        html
            .TagOpenStart(tag: "li")
            .AttributeClass("gs-pe-li", "gs-pe-li-child")
            .TagOpenEnd();
        EmitPerson(child, "gs-pe-child-name", true);
        html.TagClose();
    }
    #endregion
    #endregion
    #region EmitFamilyHeading
    /// <summary>
    /// EmitFamilyHeading
    /// </summary>
    protected virtual void EmitFamilyHeading(FormatDataFamily family)
    {
        html
            .TagOpenStart(tag: "h3")
            .AttributeClass(cssClass: "gs-pe-heading")
            .TagOpenEnd();

        // A non-empty Heading replaces the whole composed heading; otherwise it is built from the
        // optional label and delimiter, the partner's prefix when shown and non-empty, then Value.
        if (family.Heading.IsNullOrEmpty())
        {
            if (!string.IsNullOrEmpty(family.Label))
            {
                html.Append(family.Label);
                html.Append(kItemLabelDelimiter);
            }
            if (family.Partner != null && family.Partner.ShowPrefix && !string.IsNullOrEmpty(family.Partner.Prefix))
            {
                html
                    .TagOpenStart(tag: "span")
                    .AttributeClass(cssClass: "gs-pe-person-prefix")
                    .TagOpenEnd()
                    .Append(family.Partner.Prefix)
                    .TagClose();
            }
            html.Append(family.Value);
        }
        else
        {
            html.Append(family.Heading);
        }

        html.TagClose();
    }
    #endregion
    #region EmitFamilyNote
    /// <summary>
    /// EmitFamilyNote
    /// </summary>
    protected virtual void EmitFamilyNote(FormatDataFamily family)
    {
        // Nothing is written when the note is empty.
        if (family.Note.IsNullOrEmpty())
        {
            return;
        }

        html
            .TagOpenStart(tag: "div")
            .AttributeClass("gs-pe-fsn")
            .TagOpenEnd()
            .Append(family.Note)
            .TagClose();
    }
    #endregion
    #region EmitField
    /// <summary>
    /// EmitField
    /// </summary>
    protected virtual void EmitField(FormatDataField field)
    {
        // Each field is one list item holding an optional label span and an optional value span.
        html
            .TagOpenStart(tag: "li")
            .AttributeClass("gs-pe-li", field.CssClass)
            .TagOpenEnd();

        if (!field.Label.IsNullOrEmpty())
        {
            html
                .TagOpenStart(tag: "span")
                .AttributeClass("gs-pe-label")
                .TagOpenEnd()
                .Append(field.Label)
                .TagClose();

            // The delimiter is written only when a value follows, so a label with no value ends
            // without one.
            if (!field.Value.IsNullOrEmpty())
            {
                // A label already ending in ':' gets only a space; Born: becomes Born: value,
                // while Born becomes Born followed by ': ' and the value.
                if (!field.Label.EndsWith(kItemLabelDelimiterChar))
                {
                    html.Append(kItemLabelDelimiter);
                }
                else
                {
                    html.Append(' ');
                }
            }
        }
        if (!field.Value.IsNullOrEmpty())
        {
            html
                .TagOpenStart(tag: "span")
                .AttributeClass("gs-pe-value")
                .TagOpenEnd()
                .Append(field.Value)
                .TagClose();
        }

        html.TagClose();
    }
    #endregion
    #region EmitSummary
    /// <summary>
    /// EmitSummary
    /// </summary>
    protected virtual void EmitSummary(FormatDataSummary item)
    {
        html
            .AppendLine()
            .TagOpenStart(tag: "div")
            .AttributeClass(cssClass: "gs-pe-gil")
            .TagOpenEnd();

        // Length before the first part is recorded so each later part knows whether something was
        // written and needs a leading comma.
        var beginLength = html.StringBuilder.Length;
        if (item.ShowGender)
        {
            html
                .TagOpenStart(tag: "span")
                .AttributeClass(cssClass: "gs-pe-gender")
                .TagOpenEnd()
                .Append(GetGender(subject.Gender))
                .TagClose();
        }
        if (item.ShowID)
        {
            // With gender hidden and ID and living shown, the ID gets no comma and the living text
            // gets ', ' before it.
            if (beginLength != html.StringBuilder.Length)
            {
                html.Append(", ");
            }
            // The ID follows the configured id prefix; the #0 format writes at least one digit and
            // no grouping separators.
            html
                .TagOpenStart(tag: "span")
                .AttributeClass(cssClass: "gs-pe-id")
                .TagOpenEnd()
                .Append(idPrefix)
                .Append(subject.ID.ToString("#0"))
                .TagClose();
        }
        if (item.ShowLiving)
        {
            if (beginLength != html.StringBuilder.Length)
            {
                html.Append(", ");
            }
            html
                .TagOpenStart(tag: "span")
                .AttributeClass(cssClass: "gs-pe-living")
                .TagOpenEnd()
                .Append(GetLiving(subject.Living))
                .TagClose();
        }
        // Lifespan is skipped when empty even if requested, so no trailing comma appears.
        if (item.ShowLifespan && !string.IsNullOrEmpty(subject.Lifespan))
        {
            if (beginLength != html.StringBuilder.Length)
            {
                html.Append(", ");
            }
            html
                .TagOpenStart(tag: "span")
                .AttributeClass(cssClass: "gs-pe-lifespan")
                .TagOpenEnd()
                .Append(subject.Lifespan)
                .TagClose();
        }

        html.TagClose();
    }
    #endregion
    #region EmitHeading
    /// <summary>
    /// EmitHeading
    /// </summary>
    protected virtual void EmitHeading(FormatDataHeading heading)
    {
        // The element name comes from the heading item itself, so whatever tag it names is
        // written.
        html
            .AppendLine()
            .TagOpenStart(tag: heading.Element)
            .AttributeClass("gs-pe-heading", heading.CssClass)
            .TagOpenEnd()
            .Append(heading.Text)
            .TagClose();
    }
    #endregion
    #region EmitList
    /// <summary>
    /// EmitList
    /// </summary>
    protected virtual void EmitList(FormatDataList list)
    {
        // The label span and delimiter are always written, even when Label is empty.
        var separator = list.GetSeparator();
        html
            .AppendLine()
            .TagOpenStart(tag: "li")
            .AttributeClass("gs-pe-li", list.CssClass)
            .TagOpenEnd();
        html
            .TagOpenStart(tag: "span")
            .AttributeClass(cssClass: "gs-pe-label")
            .TagOpenEnd()
            .Append(list.Label)
            .TagClose();
        html.Append(kItemLabelDelimiter);
        html
            .TagOpenStart(tag: "span")
            .AttributeClass(cssClass: "gs-pe-value")
            .TagOpenEnd();
        // first starts false and turns true after the first value, so the separator goes before
        // every value except the first; values a, b, c give a, separator, b, separator, c.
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
        // Closes the value span, then the list item.
        html.TagClose();
        html.TagClose();
    }
    #endregion
    #region EmitParent
    /// <summary>
    /// EmitParent
    /// </summary>
    protected virtual void EmitParent(FormatDataPersonParent parent)
    {
        // A parent item holds the label span, the fixed delimiter, then the person markup.
        html
            .AppendLine()
            .TagOpenStart(tag: "li")
            .AttributeClass("gs-pe-li", "gs-pe-parent")
            .TagOpenEnd();
        html
            .TagOpenStart(tag: "span")
            .AttributeClass("gs-pe-label", "gs-pe-parent-label")
            .TagOpenEnd()
            .Append(GetParentLabel(parent))
            .TagClose();
        html.Append(kItemLabelDelimiter);
        EmitPerson(parent, "gs-pe-parent-name", true);
        html.TagClose();
    }
    #endregion
    #region Emit ParentSection
    /// <summary>
    /// EmitParents
    /// </summary>
    protected virtual void EmitParents(FormatDataParentSection parents)
    {
        // With no parents nothing is written, including the section's exhibits.
        if (parents.Parents.Count > 0)
        {
            html
                .AppendLine()
                .TagOpenStart(tag: "div")
                .AttributeClass(cssClass: "gs-pe-parents")
                .TagOpenEnd();
            // PersonParent opens a ul inside the parents div; resetting to None before the div's
            // TagClose makes the ul close first.
            containerState.SetValue(FormatDataRecordType.PersonParent);
            foreach (FormatDataPersonParent parent in parents.Parents)
            {
                EmitParent(parent);
            }
            containerState.SetValue(FormatDataRecordType.None);
            html.TagClose();
            // Exhibits follow the parents div rather than sitting inside it.
            EmitExhibits(parents.Exhibits);
        }
    }
    #endregion
    #region EmitPerson
    /// <summary>
    /// EmitPerson
    /// </summary>
    protected virtual void EmitPerson(FormatDataPerson person, string cssClass, bool showLifespan)
    {
        // The prefix span here depends only on ShowPrefix.
        if (person.ShowPrefix)
        {
            html
                .TagOpenStart(tag: "span")
                .AttributeClass(cssClass: "gs-pe-person-prefix")
                .TagOpenEnd()
                .Append(person.Prefix)
                .TagClose();
        }
        html
            .TagOpenStart(tag: "span")
            .AttributeClass("gs-pe-value", cssClass)
            .TagOpenEnd();
        var name = person.Name;
        // Icons are added only when configured; the person is looked up in Database.People by ID,
        // parent and child items each use their own icon context, and other person types keep the
        // plain name.
        if (_oc.NameIcons.HasIcons)
        {
            var p = Database.People[person.ID];
            if (person is FormatDataPersonParent)
            {
                name = _oc.NameIcons.GetIcons(NameIconContext.ParentName, p, name);
            }
            else if (person is FormatDataPersonChild)
            {
                name = _oc.NameIcons.GetIcons(NameIconContext.ChildName, p, name);
            }
        }
        html.Append(name);
        // Children who have children of their own get the indicator markup inside the name span.
        if (person is FormatDataPersonChild personChild && personChild.HasChildren)
        {
            html.Append(childrenIndicator);
        }
        html.TagClose();
        // Lifespan goes in its own span after the name span, separated by a space, only when
        // requested and non-empty.
        if (showLifespan && !string.IsNullOrEmpty(person.Lifespan))
        {
            html
                .Append(' ')
                .TagOpenStart(tag: "span")
                .AttributeClass("gs-pe-value", "gs-pe-other-lifespan")
                .TagOpenEnd()
                .Append(person.Lifespan)
                .TagClose();
        }
    }
    #endregion
    #region EmitExhibits
    /// <summary>
    /// EmitExhibits
    /// </summary>
    protected virtual void EmitExhibits(FormatDataExhibits exhibits)
    {
        // A null exhibits item writes nothing; otherwise its Text is appended as ready markup.
        if (exhibits != null)
        {
            html.Append(exhibits.Text);
        }
    }
    #endregion
    #region EmitSubjectName
    /// <summary>
    /// EmitSubjectName
    /// </summary>
    protected virtual void EmitSubjectName(FormatDataSubjectName subjectName, FormatDataPersonSubject person)
    {
        html
            .TagOpenStart(tag: "h2")
            .AttributeClass(cssClass: "gs-sn")
            .TagOpenEnd();
        // The subject's prefix span needs both ShowPrefix and a non-empty Prefix.
        if (subjectName.ShowPrefix && !subjectName.Prefix.IsNullOrEmpty())
        {
            html
                .TagOpenStart(tag: "span")
                .AttributeClass(cssClass: "gs-pe-person-prefix")
                .TagOpenEnd()
                .Append(subjectName.Prefix)
                .TagClose();
        }
        // The name comes from the subject passed in, not from the subject-name item, which
        // supplies only the prefix and the references.
        var name = person.Name;
        if (_oc.NameIcons.HasIcons)
        {
            var p = Database.People[person.ID];
            name = _oc.NameIcons.GetIcons(NameIconContext.SubjectName, p, name);
        }
        html.Append(name);
        if (subjectName.CitationReferences.Count > 0)
        {
            html
                .TagOpenStart(tag: "span")
                .AttributeClass(cssClass: "gs-cite-ref")
                .TagOpenEnd()
                .Append('\u0003');
            EmitCitationReferences(subjectName.CitationReferences);
            html.TagClose();
        }
        html.TagClose();
    }
    #endregion
    #region EmitTag
    /// <summary>
    /// EmitTag
    /// </summary>
    protected virtual void EmitTag(FormatDataTag tag)
    {
        html
            .AppendLine()
            .TagOpenStart(tag: "li")
            .AttributeClass("gs-pe-li", "gs-pe-tag")
            .TagOpenEnd();
        // Length before the sentence is recorded so the exhibit step can tell whether the sentence
        // and references wrote anything.
        int beginLength = html.Length;
        html.Append(tag.Sentence);
        EmitCitationReferences(tag.CitationReferences);
        // html.Length == beginLength is true only when the sentence and references added nothing.
        AppendExhibits(tag.SuffixExhibits, html.Length == beginLength);

        html.TagClose()
            .AppendLine();
    }

    #region AppendExhibits
    /// <summary>
    /// AppendExhibits
    /// </summary>
    protected virtual void AppendExhibits(string exhibits, bool concatenate)
    {
        // Null or empty exhibit text writes nothing.
        if (string.IsNullOrEmpty(exhibits))
        {
            return;
        }
        // concatenate true appends the text as-is; false hands the text and the main StringBuilder
        // to exhibitEndOfSentence.
        if (concatenate)
        {
            html.Append(exhibits);
        }
        else
        {
            exhibitEndOfSentence.AddEndingText(html.StringBuilder, exhibits);
        }
    }
    #endregion
    #endregion
    #region EmitText
    /// <summary>
    /// EmitText
    /// </summary>
    protected virtual void EmitText(FormatDataText text)
    {
        // Text items are appended as-is, with no element of their own.
        html.Append(text.Text);
    }
    #endregion
    #endregion
}
