/*
 * Renders a person's tag set as an HTML table with one row per tag and one cell per enabled
 * configured column. Initialize reads the title, the heading flag and the column definitions.
 * OpenContainer writes the table start, an optional thead and the tbody start. ProcessTag appends
 * rows to the shared HtmlBuilder, and CloseContainer closes tbody and table, stores the markup as
 * a text record on the subject and clears the builder. The StringBuilder passed in is scratch
 * space for one cell's text and is cleared after each written cell, so calls must run open, rows,
 * close in that order.
 */
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using CalnoVia.Xml;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Xml;

namespace GedSite
{
    internal class PersonEntryTagSetTable : PersonEntryTagSet
    {
        private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());
        private const string kTableClass = "gs-pan-table";
        private const string kTableHeadingClass = "gs-pan-th";
        private const string kTableCellClass = "gs-pan-td";

        /// <summary>
        /// One shared fallback role for tags whose role lookup fails. ProcessTag renames it for
        /// each such tag, so it holds only the most recent participant's role.
        /// </summary>
        private Role emptyRole;
        private bool showHeadings;
        private List<TstTableColumn> tableColumns;

        public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
        {
            base.Initialize(outputContext, valueElement, id);

            // A title heading is created only when show-title is enabled and the title is
            // non-empty. Otherwise the base's title record is kept as it is.
            if (_pc.File.GetValueBoolean(valueElement, "item.show-title", false) && !string.IsNullOrEmpty(Title))
            {
                string classString = GetClearClass("item.clear-both");
                titleDataReccord = new FormatDataHeading(Title, classString);
            }
            // Column headings are on only when the stored value is exactly "1". Any other value,
            // including empty, turns them off.
            showHeadings = (_pc.File.GetValueString(valueElement, "panel.show-headings") == "1");
            InitializeColumns(valueElement);
            InitializeEmptyRole();
        }

        private void InitializeEmptyRole()
        {
            emptyRole = Role.NoTemplateRole("unknown");
        }

        /// <summary>
        /// Builds the column list in document order, skipping disabled columns. That order is the
        /// left-to-right cell and heading order in every row.
        /// </summary>
        private void InitializeColumns(XmlElement parentElement)
        {
            tableColumns = new List<TstTableColumn>();
            var nodeList = parentElement.GetNodeList("p[@k='pe-item-tag-set-columns']/p[@k='pe-item-tag-set-column']");
            foreach (XmlElement columnElement in nodeList)
            {
                if (_pc.File.GetValueBoolean(columnElement, "item.enabled", false))
                {
                    TstTableColumn entry = new TstTableColumn
                    {
                        ShowHeading = _pc.File.GetValueBoolean(columnElement, "panel.show-column-heading", false),
                        CapitalizeFirstLetter = _pc.File.GetValueBoolean(columnElement, "panel.capitalize-first-letter", false)
                    };
                    // A hidden heading becomes an empty string rather than null, because
                    // OpenContainer still writes a th cell for every column when headings are
                    // shown.
                    if (entry.ShowHeading)
                    {
                        entry.Heading = _pc.File.GetValueString(columnElement, "panel.column-heading");
                    }
                    else
                    {
                        entry.Heading = string.Empty;
                    }
                    entry.Class = GetColumnClass(columnElement);
                    entry.Items = GetSentenceItems(columnElement);
                    tableColumns.Add(entry);
                }
            }
        }

        /// <summary>
        /// Returns null for the "[SENTENCE]" placeholder. A null Items list makes ProcessTag use
        /// each tag's own sentence instead of a fixed column sentence.
        /// </summary>
        private List<IEmitter> GetSentenceItems(XmlElement parentElement)
        {
            string sentace = GetValueSentence(parentElement, "panel.column-predefined-values", "panel.column-value");
            log.Debug("Sentence = {0}", sentace);
            if (!sentace.Equals("[SENTENCE]"))
            {
                RoleTemplate roleTemplateXXX = new RoleTemplate(sentace);
                return roleTemplateXXX.GetItems(_oc.Parser);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Falls back to a class built from the predefined value. Any "age-" prefix collapses to
        /// "age", and then only the first word is used. For example, "age-years" gives
        /// "gs-pan-td-age".
        /// </summary>
        private string GetColumnClass(XmlElement parentElement)
        {
            string cls = _pc.File.GetValueString(parentElement, "panel.column-class");
            if (cls.IsNullOrEmpty())
            {
                string id = _pc.File.GetValueString(parentElement, "panel.column-predefined-values");
                if (id.StartsWith("age-"))
                {
                    id = "age";
                }
                cls = "gs-pan-td-" + id.GetFirstWord();
            }
            return cls;
        }

        protected override void ProcessTag(PersonEntrySubject subject, TagSetTag tag, HtmlBuilder html,
            StringBuilder sb, bool isContinued)
        {
            // Builds one table row for a tag. Each column's sentence is formatted into sb,
            // adjusted for capitalization and HTML-appended into its own td. The last column also
            // receives citations and exhibits.
            GenTagType tagType = tag.Tag.TagType;
            Participant participant = tag.Tag.Participants.Get(subject.Person);
            Role role = _oc.GetRole(tag.Tag, participant);
            bool removeTag = false;
            // If no role is configured for this tag and participant, the shared fallback role is
            // given the participant's role name and label.
            if (role == null)
            {
                role = emptyRole;
                role.SetName(participant.Role);
                role.Label = participant.Role;
            }

            // Spaces in the tag type name become hyphens. For example, "Birth Record" gives
            // "gs-tag gs-tag-Birth-Record".
            string clsx = "gs-tag gs-tag-" + tagType.Name.Replace(' ', '-');

            // The builder length is recorded before the row starts so that a suppressed tag can be
            // cut back out completely.
            int htmlStartLength = html.Length;

            html
                .TagOpenStart("tr")
                .AttributeClass(clsx)
                .AttributeTitle(tagType.Label)
                .TagOpenEnd()
                ;

            for (int i = 0; i < tableColumns.Count; i++)
            {
                bool isLast = i == tableColumns.Count - 1;
                TstTableColumn tableColumn = tableColumns[i];
                // startOfSentence is shared by all columns, so its capitalization flag must be
                // reset for each column before AdjustSentenceStart runs.
                startOfSentence.CapitalizeFirstLetter = tableColumn.CapitalizeFirstLetter;
                List<IEmitter> tableColumnSentenceItems;
                if (tableColumn.Items != null)
                {
                    tableColumnSentenceItems = tableColumn.Items;
                }
                else
                {
                    tableColumnSentenceItems = SentenceItems.GetItems(subject.Person, tag.Tag, participant);
                }
                // Marks where this cell's text starts in sb, so newline replacement touches only
                // this cell's text.
                int sbLength = sb.Length;
                if (tableColumnSentenceItems != null)
                {
                    _oc.FormatSentence(tableColumnSentenceItems, sb);
                    // Formatting can mark the whole tag as suppressed. The loop stops, and the
                    // partly written row is removed after the tr is closed.
                    if (_oc.SentenceDispatcher.VariableContext.TagSuppressed)
                    {
                        removeTag = true;
                        break;
                    }

                    if (sb.Length > 0)
                    {
                        startOfSentence.AdjustSentenceStart(sb);
                    }
                }
                // Citations go only at the end of the last column's text, so they are added once
                // per row.
                if (isLast)
                {
                    AddCitations(subject, tag.Tag, sb);
                }
                html
                    .TagOpenStart("td")
                    .AttributeClass(kTableCellClass, tableColumn.Class)
                    .TagOpenEnd();
                // Exhibits placed first are written into the cell before its text, and only in the
                // last column.
                if (isLast && _oc.EmbeddedExhibitsFirst)
                {
                    AddExhibitsFirst(html, tag, participant);
                }
                if (_oc.ReplaceTagNewLines)
                {
                    StringUtilities.ReplaceNewLinesWithBreak(sb, sbLength);
                }
                html.Append(sb);
                if (isLast)
                {
                    AddExhibitsLast(html, tag, participant);
                }
                html.TagClose();
                sb.Clear();
            }

            html
                .TagClose();
            // Truncating to the saved length drops the tr and every td already written for this
            // tag.
            if (removeTag)
            {
                html.Length = htmlStartLength;
            }
        }

        /// <summary>
        /// Renders embedded exhibits into a separate builder so their image classes can be
        /// rewritten first. Every "gs-img " class value also gets "gs-img-pre". The result is then
        /// added as ending text to the row's markup.
        /// </summary>
        private void AddExhibitsFirst(HtmlBuilder html, TagSetTag tag, Participant participant)
        {
            if (tag.Tag.Exhibits.Count == 0)
            {
                return;
            }

            HtmlBuilder tmp = new HtmlBuilder();
            _oc.ExhibitsHandler.AddTagExhibits(tmp, tag.Tag, participant, ExhibitPage.Embed);
            if (tmp.StringBuilder.Length > 0)
            {
                tmp.StringBuilder.Replace("\"gs-img ", "\"gs-img gs-img-pre ");
                exhibitEndOfSentence.AddEndingText(html.StringBuilder, tmp.ToString());
            }
        }
        /// <summary>
        /// EmbedEnd exhibits are always added. Embed exhibits are added here only when they were
        /// not already placed first, so each appears once.
        /// </summary>
        private void AddExhibitsLast(HtmlBuilder html, TagSetTag tag, Participant participant)
        {
            if (tag.Tag.Exhibits.Count == 0)
            {
                return;
            }

            _oc.ExhibitsHandler.AddTagExhibits(html, tag.Tag, participant, ExhibitPage.EmbedEnd);
            if (!_oc.EmbeddedExhibitsFirst)
            {
                _oc.ExhibitsHandler.AddTagExhibits(html, tag.Tag, participant, ExhibitPage.Embed);
            }
        }

        /// <summary>
        /// Adds the subject's citation for the tag to the end of the cell text. Nothing is added
        /// when the citation is empty.
        /// </summary>
        private void AddCitations(PersonEntrySubject subject, Tag tag, StringBuilder sb)
        {
            string citation = PersonEntryCitation.Add(_oc, subject, tag);
            if (citation.IsNullOrEmpty())
            {
                return;
            }

            citationEndOfSentence.AddEndingText(sb, citation);
        }

        /// <summary>
        /// Formats the heading sentence for this tag. A heading is added only when the result is
        /// non-empty, after its start has been adjusted.
        /// </summary>
        protected override void ProcessTableHeadingTag(PersonEntrySubject subject, TagSetTag tag, HtmlBuilder html, StringBuilder sb)
        {
            List<IEmitter> sentenceItems = headingSentence.GetItems(_oc.Parser);
            _oc.FormatSentence(sentenceItems, sb);
            if (sb.Length > 0)
            {
                startOfSentence.AdjustSentenceStart(sb);
                AddHeading(subject, html, sb.ToString());
            }
        }

        protected override void OpenContainer(HtmlBuilder html)
        {
            html
                .TagOpenStart("table")
                .AttributeClass($"{kTableClass}", containerClasses)
                .TagOpenEnd()
                ;

            // The header row has one th per column in column order, including columns whose
            // heading is empty.
            if (showHeadings)
            {
                html.TagOpen("thead");
                html.TagOpen("tr");
                foreach (TstTableColumn column in tableColumns)
                {
                    html
                        .TagOpenStart("th")
                        .AttributeClass(kTableHeadingClass)
                        .TagOpenEnd()
                        .Append(column.Heading)
                        .TagClose()
                        ;
                }
                html.TagClose();
                html.TagClose();
            }

            html.TagOpen("tbody");
        }

        /// <summary>
        /// The two closes end tbody and table, matching OpenContainer, because thead is already
        /// closed there. The builder is cleared after its markup is stored, so it can be reused for
        /// the next container.
        /// </summary>
        protected override void CloseContainer(HtmlBuilder html, PersonEntrySubject subject)
        {
            html.TagClose();
            html.TagClose();
            subject.DataRecords.Add(new FormatDataText(html.ToString()));
            html.Clear();
        }

        /// <summary>
        /// One configured column. A null Items list means the tag's own sentence is used, and Class
        /// is always set, from configuration or from the predefined-value fallback.
        /// </summary>
        private class TstTableColumn
        {
            public bool CapitalizeFirstLetter { get; set; }

            public string Heading { get; set; }

            public bool ShowHeading { get; set; }

            public List<IEmitter> Items { get; set; }

            public string Class { get; set; }
        }

    }
}
