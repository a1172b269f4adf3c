using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using System.Reflection;
using System.Text;
using CalnoVia.Html;
using System.Xml;

namespace GedSite
  {
  /// <summary>
  /// Tag Set entry group for body, or narrative, text without panels.
  /// </summary> 
  sealed class PersonEntryTagSetBody : PersonEntryTagSet
    {
    private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

    public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
      {
      base.Initialize(outputContext, valueElement, id);

      // Remove leading white space
      bool removeLeadingWhitespace = 
        this._pc.File.GetValueBoolean(valueElement, "item.body-remove-leading-whitespace", false);

      log.Info($"{this.Title} - Remove leading white space = {removeLeadingWhitespace}");
      startOfSentence = new StartOfSentence(removeLeadingWhitespace);
      }

    protected override void ProcessTableHeadingTag(PersonEntrySubject subject, TagSetTag tag, HtmlBuilder html, StringBuilder sb)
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

      int prefixLength = sb.Length;

      this._oc.SentenceDispatcher.VariableContext.IsContinued = isContinued;

      this._oc.FormatSentence(sentence_part, sb);

      if (this._oc.SentenceDispatcher.VariableContext.TagSuppressed)
        {
        return;
        }

      // Capitalization of the first letter of a sentence is 
      // not continued if the sentence is the second of two
      // in a continued narrative list.
      if (!sentence_part.IsContinuation())
        {
        startOfSentence.AdjustSentenceStart(sb);
        }

      // Add a break (Html <br>) for each new line in the tag value.
      // Not needed for most tags or predefined tags, but is
      // needed for NOTE tags and others with arbitrary text.
      if (_oc.ReplaceTagNewLines)
        {
        StringUtilities.ReplaceNewLinesWithBreak(sb, prefixLength);
        }

      // Add Tag record formatData
      FormatDataTag tagData = new FormatDataTag(this._oc, subject, tag.Tag, sb.ToString())
        {
        IsContinued = isContinued
        };

      AddTagRecord(subject, tagData);
      }

    protected override void CloseContainer(HtmlBuilder html, PersonEntrySubject subject)
      {
      }

    protected override void OpenContainer(HtmlBuilder html)
      {
      }
    }
  }
