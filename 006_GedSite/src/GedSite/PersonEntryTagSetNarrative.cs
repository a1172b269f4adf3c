using System;
using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using System.Text;
using CalnoVia.Html;
using System.Xml;
using System.Linq;

namespace GedSite
  {
  /// <summary>
  /// Tag Set entry group for embedded body text within a panel.
  /// </summary>
  class PersonEntryTagSetNarrative : PersonEntryTagSet
    {
    public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
      {
      base.Initialize(outputContext, valueElement, id);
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
      Participant participant = tag.Tag.Participants.Get(subject.Person);
      List<IEmitter> sentence_part = this.SentenceItems.GetItems(subject.Person, tag.Tag, participant);
      if (sentence_part == null)
        {
        return;
        }

      int start = sb.Length;

      this._oc.SentenceDispatcher.VariableContext.IsContinued = isContinued;

      this._oc.FormatSentence(sentence_part, sb);

      if (sb.Length <= 0)
        {
        return;
        }

      // include narrative exhibits
      if (this._oc.EmbeddedExhibitsFirst && tag.Tag.Exhibits.Count > 0)
        {
        int i = html.StringBuilder.Length;
        this._oc.ExhibitsHandler.AddTagExhibits(html, tag.Tag, participant, ExhibitPage.Body);
        if (html.StringBuilder.Length > i)
          {
          html.StringBuilder.Replace("\"gs-img ", @"""gs-img gs-img-pre ", i, html.StringBuilder.Length - i);
          }
        }

      // Capitalization of the first letter of a sentence is 
      // not continued if the sentence is the second of two
      // in a continued narrative list.

      if (!sentence_part.IsContinuation())
        {
        startOfSentence.AdjustSentenceStart(sb);
        }

      AddCitationReferences(subject.Person, tag.Tag, sb);

      if (!isContinued)
        {
        sb.Append(' ');
        }

      // Add a break for each new line in the tag value.
      // Not needed for most tags or predefined tags, but is
      // needed for NOTE tags and others with arbitrary text.
      if (this._oc.ReplaceTagNewLines)
        {
        StringUtilities.ReplaceNewLinesWithBreak(sb, start);
        }

      html.Append(sb.ToString());
      this._oc.ExhibitsHandler.AddTagExhibits(html, tag.Tag, participant, ExhibitPage.Details);
      if (!this._oc.EmbeddedExhibitsFirst)
        {
        this._oc.ExhibitsHandler.AddTagExhibits(html, tag.Tag, participant, ExhibitPage.Body);
        }
      }

    protected override void OpenContainer(HtmlBuilder html)
      {
      // Open container
      html.TagOpenStart("div").AttributeClass
        ("gs-pe-p",
        "gs-pan-narrative",
        this.containerClasses
        ).TagOpenEnd();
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
