/*
 * Renders a tag set as an HTML unordered list with one item per tag. Each tag's text comes from a
 * single configured sentence shared by all tags or, when that sentence is "[SENTENCE]", from the
 * tag's own sentence. Every item is classed by the tag type, titled with its label, and carries
 * citations and exhibits. Closing the list turns the accumulated HTML into a text record on the
 * subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using CalnoVia.Html;
using System.Xml;

namespace GedSite
  {
  /// <summary>
  /// Tag Set entry group for simple ordinary list style layout.
  /// </summary>
  class PersonEntryTagSetList : PersonEntryTagSet
    {
    private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
    private List<IEmitter> sentenceItems;

    public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
      {
      base.Initialize(outputContext, valueElement, id);

      // Title
      if (this._pc.File.GetValueBoolean(valueElement, "item.show-title", false) && !string.IsNullOrEmpty(Title))
        {
        // Replaces the base class's title record, taking the clear class from "item.clear-both"
        // instead of "item.clear".
        string clear = GetClearClass("item.clear-both");
        titleDataReccord = new FormatDataHeading(Title, clear);
        }

      // List sentence
      this.InitializeSentence(valueElement);
      }

    private void InitializeSentence(XmlElement parentElement)
      {
      string keywordsSentenceString = GetValueSentence(parentElement, 
          "panel.list-predefined-values", "panel.list-value");

      log.Debug("Sentence = {0}", keywordsSentenceString);
      // "[SENTENCE]" leaves sentenceItems null, so ProcessTag falls back to each tag's own
      // sentence.
      if (!keywordsSentenceString.Equals("[SENTENCE]"))
        {
        RoleTemplate roleTemplate = new RoleTemplate(keywordsSentenceString);
        sentenceItems = roleTemplate.GetItems(this._oc.Parser);
        }
      }

    protected override void ProcessTableHeadingTag(PersonEntrySubject subject, TagSetTag tag,
      HtmlBuilder html, StringBuilder sb)
      {
      // Add heading
      List<IEmitter> head = this.headingSentence.GetItems(this._oc.Parser);
      this._oc.FormatSentence(head, sb);

      if (sb.Length > 0)
        {
        startOfSentence.AdjustSentenceStart(sb);
        AddHeading(subject, html, sb.ToString());
        }
      }

    protected override void ProcessTag(PersonEntrySubject subject, TagSetTag tag, HtmlBuilder html, StringBuilder sb, bool isContinued)
      {
      GenTagType te = tag.Tag.TagType;

      Participant participant = tag.Tag.Participants.Get(subject.Person);

      List<IEmitter> sentence_part;
      
      if (sentenceItems is not null)
        {
        // One configured sentence is shared by every tag in the list.
        sentence_part = sentenceItems;
        }
      else
        {
        sentence_part = this.SentenceItems.GetItems(subject.Person, tag.Tag, participant);
        }

      if (sentence_part == null)
        {
        return;
        }

      int i = sb.Length;
      this._oc.FormatSentence(sentence_part, sb);
      // A suppressed tag produces no list item at all.
      if (this._oc.SentenceDispatcher.VariableContext.TagSuppressed)
        {
        return;
        }

      // Spaces in the type name become hyphens, so a type named "Census Record" gets the class
      // "gs-tag-Census-Record".
      html.TagOpenStart("li")
        .AttributeClass("gs-pan-li",
          "gs-tag",
          kCssClassGsTag + te.Name.Replace(' ', '-'))
        .AttributeTitle(te.Label)
        .TagOpenEnd();

      if (this._oc.EmbeddedExhibitsFirst)
        {
        // Remembers where this tag's exhibits begin, so "gs-img-pre" is added only to images
        // emitted here, not to earlier HTML in the builder.
        int j = html.StringBuilder.Length;
        this._oc.ExhibitsHandler.AddTagExhibits(html, tag.Tag, participant, ExhibitPage.Body);
        if (html.StringBuilder.Length > j)
          {
          html.StringBuilder.Replace("\"gs-img ", @"""gs-img gs-img-pre ", j, html.StringBuilder.Length - j);
          }
        }

      // Unlike narrative output, the sentence start is always adjusted here, without checking for
      // continuation.
      startOfSentence.AdjustSentenceStart(sb);
      PersonEntryCitation.Add(this._oc, subject, tag.Tag, sb);

      // Add a break for each new line in the tag value.
      // Not needed for most tags or predefined tags, but is
      // needed for NOTE tags and others with arbitrary text.
      if (_oc.ReplaceTagNewLines)
        {
        // Starts at the remembered length, so only this tag's text is converted.
        StringUtilities.ReplaceNewLinesWithBreak(sb, i);
        }

      html.Append(sb.ToString());
      this._oc.ExhibitsHandler.AddTagExhibits(html, tag.Tag, participant, ExhibitPage.Details);
      if (!this._oc.EmbeddedExhibitsFirst)
        {
        this._oc.ExhibitsHandler.AddTagExhibits(html, tag.Tag, participant, ExhibitPage.Body);
        }

      html.TagClose();
      }

    protected override void OpenContainer(HtmlBuilder html)
      {
      // Classes from the item's option group are appended to the fixed list class.
      html.TagOpenStart("ul").AttributeClass
        ("gs-pan-list", containerClasses).TagOpenEnd();
      }

    protected override void CloseContainer(HtmlBuilder html, PersonEntrySubject subject)
      {
      // Close container
      html.TagClose();

      // Add html to an html record.
      subject.DataRecords.Add(new FormatDataText(html.ToString()));

      // Reset html for reuse
      html.Clear();
      }
    }
  }
