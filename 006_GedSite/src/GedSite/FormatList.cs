/*
 * Renders a person entry's formatted data as nested HTML lists into the html builder inherited
 * from Format. OpenContainer writes one open tag for each of five record types, and CloseContainer
 * closes one tag for those same five types, so the two calls must be paired around the items that
 * the Emit methods write. Fields, lists, parents and tags become ul elements holding li items.
 * Children go into a separate child-list container and are drawn either as a list or as a grid.
 */
using System;
using CalnoVia.Html;
using CalnoVia.Properties;

namespace GedSite
{
    /// <summary>
    /// Format a data record as an HTML list.
    /// </summary>
    public class FormatList : Format
    {
        #region protected methods

        protected override void OpenContainer(FormatDataRecordType recordType)
        {
            // Record types not named here write nothing, and CloseContainer ignores the same
            // types, so the open and close tags stay balanced.
            switch (recordType)
            {
                case FormatDataRecordType.Field:
                case FormatDataRecordType.List:
                case FormatDataRecordType.PersonParent:
                case FormatDataRecordType.Tag:
                    // The ul carries two classes: the shared gs-pe-ul and one built from the
                    // lowercased type name. For example, Tag gives gs-pe-tag.
                    this.html.AppendLine().TagOpenStart("ul")
                        .AttributeClass("gs-pe-ul".AsSpan(), ("gs-pe-" + recordType.GetName().ToLower()).AsSpan())
                        .TagOpenEnd();
                    break;
                case FormatDataRecordType.PersonChild:
                    // The child container is opened in list form by the inherited helper, and
                    // CloseContainer still closes it with a single TagClose.
                    this.OpenChildListContainer(this.html, ChildListFormat.List);
                    break;
            }
        }

        protected override void CloseContainer(FormatDataRecordType recordType)
        {
            switch (recordType)
            {
                case FormatDataRecordType.Field:
                case FormatDataRecordType.List:
                case FormatDataRecordType.PersonChild:
                case FormatDataRecordType.PersonParent:
                case FormatDataRecordType.Tag:
                    this.html.TagClose();
                    break;
            }
        }

        protected override void EmitChild(FormatDataPersonChild child)
        {
            // The Default and List formats both draw children as list items; every other child
            // format uses the grid layout.
            if (this._childListFormat.IsDefault() || this._childListFormat.IsList())
            {
                this.EmitChildList(child);
            }
            else
            {
                this.EmitChildGrid(child);
            }
        }

        protected override void EmitList(FormatDataList list)
        {
            var separator = list.GetSeparator();
            this.html.AppendLine().TagOpenStart("li").AttributeClass("gs-pe-li".AsSpan()).TagOpenEnd();
            this.html.TagOpenStart("span").AttributeClass("gs-pe-label".AsSpan()).TagOpenEnd()
                .Append(list.Label).TagClose();
            this.html.Append(kItemLabelDelimiter);
            this.html.TagOpenStart("span").AttributeClass("gs-pe-value".AsSpan()).TagOpenEnd();
            // The flag turns true once the first value is written, so the separator goes before
            // every value except the first. Values a, b, c with separator ", " give "a, b, c", and
            // an empty list leaves the value span empty.
            var first = false;
            foreach (string value in list.Values)
            {
                if (first)
                {
                    this.html.Append(separator);
                }
                else
                {
                    first = true;
                }
                this.html.Append(value);
            }
            // The first close ends the value span and the second ends the li.
            this.html.TagClose();
            this.html.TagClose();
        }

        protected override void EmitParent(FormatDataPersonParent parent)
        {
            this.html.AppendLine().TagOpenStart("li").AttributeClass("gs-pe-li".AsSpan(), "gs-pe-parent".AsSpan())
                .TagOpenEnd();
            this.html.TagOpenStart("span")
                .AttributeClass("gs-pe-label".AsSpan(), "gs-pe-parent-label".AsSpan()).TagOpenEnd();
            this.html.Append(GetParentLabel(parent));
            this.html.TagClose();
            this.html.Append(kItemLabelDelimiter);
            // The parent's name is written inside the same li, after the label and the delimiter,
            // with value classes passed in for styling.
            this.EmitPerson(parent, "gs-pe-parent-name gs-pe-parent-value", true);
            this.html.TagClose();
        }

        protected override void EmitExhibits(FormatDataExhibits exhibits)
        {
            // A null exhibits record writes nothing at all.
            if (exhibits == null)
            {
                return;
            }

            // The exhibit text is wrapped in its own gs-defloat div instead of an li.
            this.html.TagOpenStart("div").AttributeClass("gs-defloat".AsSpan()).TagOpenEnd().Append(exhibits.Text)
                .TagClose();
        }

        protected override void EmitTag(FormatDataTag tag)
        {
            // the li element always has class="gs-pe-li" because of CSS specificity... 
            // so li.gs-pe-detail: {} works but .gs-pe-detail{} doesn't. GRR
            this.html.AppendLine().TagOpenStart("li").AttributeStart("class".AsSpan(), "gs-pe-li".AsSpan())
                .AttributeAdd("gs-pe-tag".AsSpan(), " ");
            // The class attribute is built in pieces: gs-pe-li, gs-pe-tag, gs-pe-tag-internal only
            // for the Internal group, then the tag's own CssClass. The group check is ordinal and
            // case-sensitive.
            if (tag.TagGroup.Equals("Internal"))
            {
                this.html.AttributeAdd("gs-pe-tag-internal".AsSpan(), " ");
            }

            this.html.AttributeEnd(tag.CssClass.AsSpan(), " ")
                .TagOpenEnd();
            this.AppendExhibits(tag.PrefixExhibits, true);
            // The length is recorded before the sentence and citations are written, so the suffix
            // exhibits call gets true only when those two added no characters at all.
            int currentLength = this.html.Length;
            this.html.Append(tag.Sentence);
            this.EmitCitationReferences(tag.CitationReferences);
            this.AppendExhibits(tag.SuffixExhibits, this.html.Length == currentLength);
            // Closes the li and ends the line, so the next tag starts on its own line.
            this.html.TagClose().AppendLine();
        }

        #endregion protected methods
    }
}
