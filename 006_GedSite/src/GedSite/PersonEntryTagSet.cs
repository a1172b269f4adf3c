/*
 * Turns a person's tags into one configured tag set, and derived classes supply the HTML container
 * and the output for each tag. Initialize reads the set's settings from the property file and
 * builds the filter list. SelectTags fills Tags with the subject's tags that pass the person
 * filter and the set's filters. It keeps them only if their count is within the configured limits,
 * then marks exclusions and appends virtual and primary birth/death tags. AddFormatData reads
 * Tags, which this class assigns only in SelectTags, so SelectTags must run first. AddFormatData
 * sorts the tags, then calls OpenContainer, one ProcessTag or ProcessTableHeadingTag per tag, and
 * CloseContainer, adding records to the subject.
 */
using System;
using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Criteria;
using CalnoVia.Properties;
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
  /// Base class for tag set entries.
  /// </summary>
  internal abstract class PersonEntryTagSet : PersonEntry, IComparable<PersonEntryTagSet>
    {
    private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
    /// <summary>
    /// When set, SelectTags appends the person's own birth and death, and ByDate sorting re-sorts
    /// the list.
    /// </summary>
    private bool _addPrimaryBirthDeath = false;
    private bool _addVirtualTags;
    /// <summary>
    /// Inclusive bounds on how many filtered tags SelectTags keeps; outside them the set is
    /// emptied, so with 0 and 0 only an empty set survives.
    /// </summary>
    private int minTags;
    private int maxTags;
    /// <summary>
    /// Read as integers, where any nonzero value turns the flag on; it marks every tag this set
    /// keeps.
    /// </summary>
    private bool setExcludeBody;
    private bool setExcludePanel;
    /// <summary>
    /// Reset by AddFormatData and counted by AddTagRecord, so only the set's first record can start
    /// a new paragraph.
    /// </summary>
    private int tagsThisSet;
    private bool addNewParagraph;
    protected StartOfSentence startOfSentence;
    private List<ITagSetPredicate> filters;
    private TagSortMethod sortMethod;
    private bool _omitSortDateOnlyBirth;
    protected const string kCssClassGsTag = "gs-tag-";
    protected string containerClasses;
    protected FormatDataHeading titleDataReccord;
    protected RoleTemplate headingSentence;
    protected SentenceItems SentenceItems;
    /// <summary>
    /// Created only when virtual tags are enabled, and null otherwise.
    /// </summary>
    private VirtualTags _virtualTags;

    protected abstract void OpenContainer(HtmlBuilder html);

    protected abstract void CloseContainer(HtmlBuilder html, PersonEntrySubject subject);

    protected abstract void ProcessTableHeadingTag(PersonEntrySubject subject, TagSetTag tag, HtmlBuilder html, StringBuilder sb);

    protected abstract void ProcessTag(PersonEntrySubject subject, TagSetTag tag, HtmlBuilder html, StringBuilder sb, bool isContinued);

    public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
      {
      // Runs first because the code below reads _pc and Key, which this class never assigns.
      base.Initialize(outputContext, valueElement, id);
      PropertyFile file = this._pc.File;

      Title = file.GetValueString(valueElement, "item.title");

      log.Info("Initializing Tag Set {0}", Title);

      // Title
      if (file.GetValueBoolean(valueElement, "item.show-title", false) && !string.IsNullOrEmpty(Title))
        {
        // PersonEntryTagSetList replaces this record with one built from "item.clear-both".
        string clear = GetClearClass("item.clear");
        titleDataReccord = new FormatDataHeading(Title, clear);
        }

      // Min and Max tags
      minTags = file.GetValueInt(valueElement, "item.tag-filter-min-tags", false);
      maxTags = file.GetValueInt(valueElement, "item.tag-filter-max-tags", false);

      // New paragraph
      addNewParagraph = file.GetValueBoolean(valueElement, "item.new-paragraph", false);

      // Remove leading white space
      bool removeWhitespace = file.GetValueBoolean(valueElement, "item.remove-leading-whitespace", false);
      log.Info("Remove leading white space = {0}", removeWhitespace.ToString());
      startOfSentence = new StartOfSentence(removeWhitespace);

      // Set before AddFilters, which passes it to the exclude-body and exclude-panel predicates;
      // it also picks the priority key below.
      IsBodySet = this.Key.EndsWith("-body");
      setExcludeBody = file.GetValueInt(valueElement, "item.tag-filter-exclude-body", false) != 0;
      setExcludePanel = file.GetValueInt(valueElement, "item.tag-filter-exclude-panel", false) != 0;

      sortMethod = GetSortMethod();
      // Read from the global "tags." settings, not the item, and before AddFilters, which hands it
      // to the sort-date predicate.
      _omitSortDateOnlyBirth = this._pc.File.GetValueBoolean("tags.omit-sortdate-only-birth", false);

      AddFilters(this._pc, valueElement);

      string priorityKey = IsBodySet ? "item.body-select-priority" : "item.panel-select-priority";
      SelectionPriority = file.GetValueInt(valueElement, priorityKey, false);

      // The option group is named after the item key, so an item keyed "x-body" reads group
      // "x-body-options".
      containerClasses = GetContainerClasses(this.Key + "-options");
      this.headingSentence = new RoleTemplate(this._pc.GetStringsValue("strings-person-entry.heading-tag-sentence"));

      this.SentenceItems = outputContext.SentenceItems;
      InitializeVirtualTags(outputContext, valueElement);
      _addPrimaryBirthDeath = file.GetValueBoolean(valueElement, "item.add-primary-birth-death", false);
      }

    protected string GetContainerClasses(string groupKey)
      {
      // A missing group, or a null key looked up as empty, yields no classes.
      if (!this._pc.Definitions.TryGetValue(groupKey ?? string.Empty, out var definition))
        {
        return String.Empty;
        }

      Emit emit = new(new StringBuilder());

      if (definition is PropertyDefinitionGroup group)
        {
        foreach (var keyValue in group.Properties)
          {
          // Uses the part of the subkey before the first '-', so "class-2" is handled as "class".
          // Other prefixes, and definitions that are not groups, add nothing.
          switch (keyValue.Value.SplitKeyIntoGroupAndSubkey().Subkey.SplitAt('-').Item1)
            {
            case "align":
              emit.Append(" ", GetAlignClass(keyValue.Value.Key));
              break;
            case "class":
              emit.Append(" ", GetUserClass(keyValue.Value.Key));
              break;
            case "clear":
              emit.Append(" ", GetClearClass(keyValue.Value.Key));
              break;
            }
          }
        }
      return emit.ToString();
      }

    private string GetAlignClass(string key)
      {
      string align = this._pc.File.GetValueString(this._pc.ParentElement, key);
      // A value of "left" gives "gs-pan-align-left".
      return "gs-pan-align-" + align;
      }

    protected string GetClearClass(string key = "item.clear")
      {
      string clear = this._pc.File.GetValueString(this._pc.ParentElement, key);
      // "none" gives no class, and "both" gives "gs-clear-both".
      return clear.Equals("none") ? String.Empty : "gs-clear-" + clear;
      }

    protected string GetUserClass(string key)
      {
      return this._pc.File.GetValueString(this._pc.ParentElement, key);
      }

    private enum TagSortMethod
      {
      ByDate,
      ByTagGroupAndDate,
      ByTagLabelAndDate,
      }

    private TagSortMethod GetSortMethod()
      {
      // Hyphens are stripped from the configured value before it is converted to TagSortMethod.
      return this._pc.File.GetValueString(this._pc.ParentElement, "item.tag-set-sort").Replace("-", String.Empty).ToEnum<TagSortMethod>();
      }

    protected string GetValueSentence(XmlElement parentElement, string predefinedValuesKey, string rawValueKey)
      {
      string keywordsSelectedString = this._pc.File.GetValueString(parentElement, predefinedValuesKey);
      // "manual" takes the raw sentence from rawValueKey, and any other value is treated as
      // predefined keywords and converted to a sentence.
      return keywordsSelectedString.Equals("manual") ? this._pc.File.GetValueString(parentElement, rawValueKey) : GetPredefinedValueSentence(keywordsSelectedString);
      }

    private static string GetPredefinedValueSentence(string keywordsString)
      {
      return Variables.KeywordVariables.GetInstance().ConvertKeywordsToSentence(keywordsString);
      }

    private void InitializeVirtualTags(OutputContext outputContext, XmlElement valueElement)
      {
      PropertyFile file = this._pc.File;
      _addVirtualTags = file.GetValueBoolean(valueElement, "pe-item-tag-set-virtual.enabled", false);

      log.Info("Virtual tags {0}", _addVirtualTags ? "enabled" : "disabled");

      // When disabled, _virtualTags stays null; SelectTags only uses it when _addVirtualTags is
      // true.
      if (!_addVirtualTags)
        {
        return;
        }

      _virtualTags = new VirtualTags(outputContext)
        {
        AddParentDeath = file.GetValueBoolean(valueElement, "pe-item-tag-set-virtual.parent-death", false),
        ParentDeathTemplate = this._pc.GetStringsValue("strings-virtual-witnesses.parent-death"),

        AddSpouseDeath = file.GetValueBoolean(valueElement, "pe-item-tag-set-virtual.spouse-death", false),
        SpouseDeathTemplate = this._pc.GetStringsValue("strings-virtual-witnesses.spouse-death"),

        AddPartnerDeath = file.GetValueBoolean(valueElement, "pe-item-tag-set-virtual.partner-death", false),
        PartnerDeathTemplate = this._pc.GetStringsValue("strings-virtual-witnesses.partner-death"),

        AddChildBirth = file.GetValueBoolean(valueElement, "pe-item-tag-set-virtual.child-birth", false),
        ChildBirthTemplate = this._pc.GetStringsValue("strings-virtual-witnesses.child-birth"),

        AddChildDeath = file.GetValueBoolean(valueElement, "pe-item-tag-set-virtual.child-death", false),
        ChildDeathTemplate = this._pc.GetStringsValue("strings-virtual-witnesses.child-death"),
        };
      }

    private void AddFilters(PropertiesContext context, XmlElement valueElement)
      {
      // Rebuilt on each Initialize and evaluated for every candidate tag in SelectTags. The item's
      // own criteria predicate is added last.
      filters = new List<ITagSetPredicate>();

      filters.AddFilter(new TagPredicateInternal());
      filters.AddFilter(new TagSetPredicateParticipantExcluded());
      filters.AddFilter(new TagSetPredicatePrincipalsShown(_oc.PersonFilter));
      filters.AddFilter(new TagSetPredicateExcludeBody(IsBodySet));
      filters.AddFilter(new TagSetPredicateExcludePanel(!IsBodySet));
      filters.AddFilter(new TagSetPredicateSortDateOnlyBirth(_omitSortDateOnlyBirth));

      filters.AddFilter(new TagPredicateCriteria(context, valueElement));
      }

    protected List<TagSetTag> Tags { get; set; }

    /// <summary>
    /// Valid only after SelectTags has assigned Tags.
    /// </summary>
    public int Count => Tags.Count;

    public int DisplaySequence { get; set; }

    public bool IsBodySet { get; set; }

    public int SelectionPriority { get; set; }

    public string Title { get; set; }

    public PersonPageGroups PageGroups { get; set; }

    public override void AddFormatData(PersonEntrySubject subject)
      {
      // An empty set emits nothing, not even its title.
      if (Tags.Count == 0)
        {
        return;
        }

      // Add table title record
      if (titleDataReccord != null)
        {
        subject.DataRecords.Add(titleDataReccord);
        }

      // The derived group tag set does not need to sort or process records.
      if (this is PersonEntryTagSetNoOutput)
        {
        // PersonEntryTagSetNoOutput contributes only the title record.
        return;
        }

      switch (sortMethod)
        {
        case TagSortMethod.ByDate:
          // ByDate leaves the selected tags in their incoming order. Only when virtual or
          // birth/death tags were appended at the end is the list re-sorted by sort date and
          // group.
          if (_addVirtualTags || _addPrimaryBirthDeath)
            {
            // regenerate list complete with added virtual tags
            Tags.Sort(CompareSortDateAndGroup);
            }

          break;

        case TagSortMethod.ByTagGroupAndDate:
          {
          Tags.Sort(CompareGroupAndDate);
          break;
          }

        case TagSortMethod.ByTagLabelAndDate:
          {
          Tags.Sort(CompareLabelAndDate);
          break;
          }
        }

      // Clears state left by the previous set, so name references and paragraph handling start
      // fresh for this one.
      this._oc.SentenceDispatcher.VariableContext.LastNamed = null;
      tagsThisSet = 0;

      AddFormatDataForTags(subject);
      }

    private static int CompareGroupAndDate(TagSetTag a, TagSetTag b)
      {
      return TagSort.CompareGroupAndSortDate(a.Tag, b.Tag);
      }

    private static int CompareLabelAndDate(TagSetTag a, TagSetTag b)
      {
      return TagSort.CompareLabelAndSortDate(a.Tag, b.Tag);
      }

    private static int CompareSortDateAndGroup(TagSetTag a, TagSetTag b)
      {
      return TagSort.CompareSortDateAndGroup(a.Tag, b.Tag);
      }

    /// <summary>
    /// Add narrative formatData for each tag.
    /// </summary>
    protected void AddFormatDataForTags(PersonEntrySubject subject)
      {
      // One builder is shared by OpenContainer, every tag and AddHeading, and derived
      // CloseContainer implementations flush and clear it.
      HtmlBuilder html = new HtmlBuilder { IsXHtml = this._oc.IsXHtml };

      // Add container start
      OpenContainer(html);

      // Add narrative for each tag
      ProcessTags(html, subject);

      // Add container end
      CloseContainer(html, subject);
      }

    private void ProcessTags(HtmlBuilder html, PersonEntrySubject subject)
      {
      StringBuilder sbTagData = new StringBuilder();

      this.startOfSentence.CapitalizeFirstLetter = true;

      // The person is pushed as the current subject for sentence formatting, and the finally block
      // pops it even if a tag throws.
      this._oc.SubjectPush(subject.Person);

      try
        {
        // Add narrative for each tag
        for (int i = 0; i < Tags.Count; i++)
          {
          TagSetTag tag = Tags[i];
          // Set before each tag is processed, so the sentence formatter works on this tag.
          _oc.SentenceDispatcher.VariableContext.Tag = tag.Tag;

          if (tag.Tag.IsHeadingTag())
            {
            ProcessTableHeadingTag(subject, tag, html, sbTagData);
            }
          else
            {
            bool isTagContinued = IsTagContinued(subject, Tags, i);
            ProcessTag(subject, tag, html, sbTagData, isTagContinued);
            }

          // Cleared after each tag, so derived classes can treat the buffer as holding only the
          // current tag's text.
          sbTagData.Clear();
          }
        }
      finally
        {
        this._oc.SubjectPop();
        }
      }

    private bool IsTagContinued(PersonEntrySubject subject, List<TagSetTag> tags, int current)
      {
      bool isContinued = false;

      // With no continuation variable configured, no tag is ever continued.
      if (string.IsNullOrEmpty(this._oc.ContinuationVariable))
        {
        return isContinued;
        }

      // Looks ahead one tag. The current tag is continued when the next tag's template starts with
      // the continuation variable, ignoring case, so with three tags the tag at index 2 is never
      // continued.
      if (current < (tags.Count - 1))
        {
        TagSetTag tag = tags[current + 1];
        Participant participant = tag.Tag.Participants.Get(subject.Person);
        string template = this.SentenceItems.GetTemplate(subject.Person, tag.Tag, participant);
        isContinued = template.StartsWithIgnoreCase(this._oc.ContinuationVariable);
        }

      return isContinued;
      }

    protected void AddTagRecord(PersonEntrySubject subject, FormatDataTag tagData)
      {
      // Runs only for the set's first record, and only when new-paragraph is enabled.
      if (tagsThisSet == 0 && addNewParagraph)
        {
        AddNewParagraph(subject);
        }

      subject.DataRecords.Add(tagData);
      tagsThisSet++;
      }

    private static void AddNewParagraph(PersonEntrySubject subject)
      {
      int count = subject.DataRecords.Count;
      if (count > 0)
        {
        // Inserts a FormatDataNone separator only when the last record is a tag record. An empty
        // list or a trailing heading or text record gets nothing.
        if (subject.DataRecords[count - 1].RecordType == FormatDataRecordType.Tag)
          {
          subject.DataRecords.Add(new FormatDataNone());
          }
        }
      }

    protected void AddHeading(PersonEntrySubject subject, HtmlBuilder html, string heading)
      {
      // Splits the container around the heading: the open container is closed and flushed, the
      // heading is added as a text record, and a new container is opened.
      CloseContainer(html, subject);
      subject.DataRecords.Add(new FormatDataText(heading));
      OpenContainer(html);
      }

    /// <summary>
    /// Add a subset of the persons tags.
    /// </summary>
    /// <param name="subject">The person.</param>
    /// <param name="subjectTags">The person's tags.</param>
    /// <returns>The number of tags added.</returns>
    public int SelectTags(Person subject, List<TagSetTag> subjectTags)
      {
      // Replaced on every call, so the set holds the tags of only the last person selected.
      this.Tags = new List<TagSetTag>();

      // A person rejected by the set's own person filter returns 0 and leaves an empty Tags list
      // for AddFormatData.
      if (this.PersonFilter is not null && !this.PersonFilter.Evaluate(subject))
        {
        return 0;
        }

      for (int i = 0; i < subjectTags.Count; i++)
        {
        TagSetTag tag = subjectTags[i];
        Participant participant = tag.Tag.Participants.Get(subject);

        // The output context's filter is applied per participant before the set's own predicates.
        if (!_oc.PersonFilter.ShowTag(participant, tag.Tag))
          {
          continue;
          }

        // Evaluate any filter attached to this tag set
        if (!filters.Evaluate(participant, tag))
          {
          continue;
          }
    
        this.Tags.Add(tag);
        }

      // With min 1 and max 3, two passing tags are kept, while zero or four empty the set.
      if (Tags.Count >= minTags && Tags.Count <= maxTags)
        {
        // Set exclusions
        for (int i = 0; i < this.Tags.Count; i++)
          {
          TagSetTag tag = this.Tags[i];

          if (setExcludeBody)
            {
            tag.ExcludeFromBodySets = true;
            }

          if (setExcludePanel)
            {
            tag.ExcludeFromPanelSets = true;
            }
          }

        // Virtual and birth/death tags are appended after exclusion marking and bypass both the
        // filters and the count limits. With max 2, two kept tags plus birth and death return 4.
        if (_addVirtualTags)
          {
          AddVirtualTags(Tags, subject);
          }

        if (_addPrimaryBirthDeath)
          {
          AddPrimaryBirthDeath(Tags, subject);
          }
        }
      else
        {
        Tags.Clear();
        }

      return Tags.Count;
      }

    private void AddPrimaryBirthDeath(List<TagSetTag> tags, Person subject)
      {
      AddPrimaryBirth(tags, subject);

      // Death is added without the sort-date check that AddPrimaryBirth applies to birth.
      if (subject.Death is not null)
        {
        tags.Add(new TagSetTag(subject.Death));
        }
      }

    private void AddPrimaryBirth(List<TagSetTag> tags, Person subject)
      {
      if (subject.Birth is null)
        {
        return;
        }

      // With the omit setting on, birth is added only when TagSetPredicateSortDateOnlyBirth.Filter
      // accepts it.
      if (_omitSortDateOnlyBirth && !TagSetPredicateSortDateOnlyBirth.Filter(subject, subject.Birth))
        {
        return;
        }

      tags.Add(new TagSetTag(subject.Birth));
      }

    private void AddVirtualTags(List<TagSetTag> tags, Person subject)
      {
      _virtualTags.AddVirtualTags(tags, subject);
      }

    #region IComparable<PersonEntryTagSet> Members
    public int CompareTo(PersonEntryTagSet other)
      {
      // Higher selection priority first, then by display sequence.
      if (other is null)
        {
        return 1;
        }

      // Arguments are reversed so that a higher priority sorts first. Priorities 5 and 2 put the 5
      // first, equal priorities fall back to ascending DisplaySequence, and a null other sorts
      // before this set.
      int result = other.SelectionPriority.CompareTo(SelectionPriority);
      if (result == 0)
        {
        result = DisplaySequence.CompareTo(other.DisplaySequence);
        }

      return result;
      }
    #endregion
    }
  }
