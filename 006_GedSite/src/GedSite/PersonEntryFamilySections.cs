/*
 * Builds the family-section records of a person entry, one for each family in which the subject is
 * a parent, holding the partner, the numbered children, family exhibits and a formatted heading
 * label and value. Initialize reads the item's settings once: role names for a three-role "family"
 * tag type, the heading sentence templates, prefix options, an optional Family Section Note tag
 * type and the child list format. AddFormatData collects the families into FamilyDataWrapper
 * objects, may add a partnerless wrapper for a note event, and formats each wrapper's heading. The
 * optional section title goes first, then each family's data in wrapper order.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.Xml;

namespace GedSite
{
    internal class PersonEntryFamilySections : PersonEntry
    {
        /// <summary>
        /// Role names from the site strings, handed to FamilyParticipants and compared against
        /// participant.Role in GetFamilyWrapper and GetPersonRecord.
        /// </summary>
        private string roleSubject;
        private string rolePartner;
        private string roleChild;

        /// <summary>
        /// A site-wide setting rather than an item setting; it is passed into every child record.
        /// </summary>
        private bool showNonPrimary;
        /// <summary>
        /// Used only as the tag type of the TagEvent that AddHeadings builds for each family before
        /// it formats the heading sentences.
        /// </summary>
        private GenTagType familyTagType;

        /// <summary>
        /// The label and value sentence templates picked by the heading option; AddHeadings formats
        /// them into each family's Label and Value.
        /// </summary>
        private RoleTemplate _labelSentence;
        private RoleTemplate _valueSentence;
        private FamilyParticipants familyParticipants;
        /// <summary>
        /// Both stay null unless show-title is enabled, and each is also null when its string is
        /// empty, so no title record is added.
        /// </summary>
        private FormatDataHeading headingOneFamily;
        private FormatDataHeading headingMultipleFamilies;
        /// <summary>
        /// Maps a parent relationship label to its son and daughter wording for GetChildLabel.
        /// </summary>
        private ParentRelationshipSets labelSets;
        private PersonPrefix _prefix;
        private bool _prefixForChildren;
        private bool _prefixForSpouses;
        /// <summary>
        /// Stays null when the fsn-event setting is "none". A null value turns off every Family
        /// Section Note step in this class.
        /// </summary>
        private GenTagType _fsnTagType;
        public ChildListFormat ChildListFormat { get; private set; }

        protected static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());

        /// <summary>
        /// Reads the item's settings into fields. AddFormatData uses these fields for every
        /// subject.
        /// </summary>
        public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
        {
            base.Initialize(outputContext, valueElement, id);
            // Read from the site settings, with no item element, so every family-sections item
            // shares the value.
            this.showNonPrimary = this._pc.File.GetValueBoolean("people.show-non-primary-parents", false);
            this.InitializeSectionTitles(valueElement);
            this.InitializeFamilySectionNote(valueElement);
            this.InitializeFamilyTagType(valueElement);
            this.InitializeSentences(valueElement);
            this.InitializeParentLabelSets();
            this.InitializePrefix(valueElement);
            this.ChildListFormat = ChildListFormatExtensions.GetChildListFormat(this._pc.File.GetValueString(valueElement, "pe-item-family-sections.child-list-format"));
        }

        private void InitializeParentLabelSets()
        {
            this.labelSets = new ParentRelationshipSets(this._pc);
        }

        private void InitializePrefix(XmlElement valueElement)
        {
            this._prefix = new PersonPrefix(this._oc, valueElement);
            // When prefixes are off, both flags keep their default of false. Example: prefix-for
            // "children" sets _prefixForChildren only. "all" sets both flags.
            if (this._prefix.ShowPrefix)
            {
                var prefixFor = this._pc.File.GetValueString(valueElement, "pe-item-family-sections.prefix-for");
                this._prefixForChildren = prefixFor.Equals("all") || prefixFor.Equals("children");
                this._prefixForSpouses = prefixFor.Equals("all") || prefixFor.Equals("spouses");
            }
        }

        private void InitializeSectionTitles(XmlElement valueElement)
        {
            // Without show-title, both headings remain null.
            if (!_pc.File.GetValueBoolean(valueElement, "pe-item-family-sections.show-title", false)) return;
            this.headingOneFamily = GetSectionTitle("strings-family-section.title-one-family");
            this.headingMultipleFamilies = GetSectionTitle("strings-family-section.title-multiple-families");
        }

        private FormatDataHeading GetSectionTitle(string key)
        {
            var strings = _pc.GetStringsValue(key);
            // An empty or null string gives null, so no empty heading record is produced.
            return string.IsNullOrEmpty(strings) ? null : new FormatDataHeading(strings);
        }

        private void InitializeFamilySectionNote(XmlElement valueElement)
        {
            var tagTypeKey = this._pc.File.GetValueString(valueElement, "pe-item-family-sections.fsn-event");
            // "none" leaves _fsnTagType unset. An unknown key is logged as an error.
            if (tagTypeKey.Equals("none")) return;
            if (!Database.TagTypes.TryGetTagTypeByKey(tagTypeKey, out this._fsnTagType))
            {
                log.Error("Note Event Tag Type " + tagTypeKey + " not found initializing Family Sections Person Entry Item");
            }
        }

        private void InitializeFamilyTagType(XmlElement valueElement)
        {
            // Builds a family tag type with three roles that have no templates. Their names and
            // labels come from the site strings. The same role names are given to
            // FamilyParticipants.
            this.familyTagType = new GenTagType("family", TagGroup.Family, "Family");

            this.roleSubject = this._pc.GetStringsValue("strings-family-heading-sentences.role-subject");
            this.familyTagType.AddRole(Role.NoTemplateRole(this.roleSubject, this._pc.GetStringsValue("strings-family-heading-sentences.role-subject-label")));

            this.rolePartner = this._pc.GetStringsValue("strings-family-heading-sentences.role-partner");
            this.familyTagType.AddRole(Role.NoTemplateRole(this.rolePartner, this._pc.GetStringsValue("strings-family-heading-sentences.role-partner-label")));

            this.roleChild = this._pc.GetStringsValue("strings-family-heading-sentences.role-child");
            this.familyTagType.AddRole(Role.NoTemplateRole(this.roleChild, this._pc.GetStringsValue("strings-family-heading-sentences.role-child-label")));

            // AllSpouses is true only for the exact value "all-spouses". Any other value gives
            // false.
            this.familyParticipants = new FamilyParticipants(_oc)
            {
                AllSpouses = this._pc.File.GetValueString(valueElement, "pe-item-family-sections.spouses") == "all-spouses",
                RoleSubject = this.roleSubject,
                RolePartner = this.rolePartner,
                RoleChild = this.roleChild,
            };
        }

        private void InitializeSentences(XmlElement valueElement)
        {
            // "children-of" and "family-n" use built-in string pairs. Any other value, including
            // an empty one, uses the label and sentence from the item's own settings.
            var headingStyle = this._pc.File.GetValueString(valueElement, "pe-item-family-sections.heading-option");

            switch (headingStyle)
            {
                case "children-of":
                    this._labelSentence = new RoleTemplate(UseFamilyLifespanFormat(this._pc.GetStringsValue("strings-family-heading-sentences.children-of-label")));
                    this._valueSentence = new RoleTemplate(UseFamilyLifespanFormat(this._pc.GetStringsValue("strings-family-heading-sentences.children-of-value")));
                    break;
                case "family-n":
                    this._labelSentence = new RoleTemplate(UseFamilyLifespanFormat(this._pc.GetStringsValue("strings-family-heading-sentences.family-n-label")));
                    this._valueSentence = new RoleTemplate(UseFamilyLifespanFormat(this._pc.GetStringsValue("strings-family-heading-sentences.family-n-value")));
                    break;
                default:
                    this._labelSentence = new RoleTemplate(UseFamilyLifespanFormat(this._pc.File.GetValueString(valueElement, "pe-item-family-sections.heading-label")));
                    this._valueSentence = new RoleTemplate(UseFamilyLifespanFormat(this._pc.File.GetValueString(valueElement, "pe-item-family-sections.heading-sentence")));
                    break;
            }
        }

        /// <summary>
        /// Replace the lifespan abbreviations ':LSP]' with those for the lifespans from the family section date formats.
        /// </summary>
        private static string UseFamilyLifespanFormat(string sentence)
        {
            // Example: "[Partner:LSP]" becomes "[Partner:LSP:F]". Only the exact sequence ":LSP]"
            // is changed, and the sentence must not be null.
            return sentence.Replace(":LSP]", ":LSP:F]");
        }

        public override void AddFormatData(PersonEntrySubject subject)
        {
            // The wrappers must exist before AddHeadings writes Label, Value, Heading and Note
            // into each FamilyData. AddDataRecordsToSubject then adds those same FamilyData
            // objects.
            var familyWrappers = this.GetFamilyWrappers(subject.Person);
            AddHeadings(familyWrappers);
            AddDataRecordsToSubject(familyWrappers, subject);
        }

        private void AddDataRecordsToSubject(List<FamilyDataWrapper> familyWrappers, PersonEntrySubject subject)
        {
            // The solo note wrapper counts toward the total. One wrapper gives the one-family
            // title, two or more give the multiple-families title, and none gives no title.
            if (familyWrappers.Count == 1 && this.headingOneFamily != null)
            {
                subject.DataRecords.Add(headingOneFamily);
            }
            else if (familyWrappers.Count > 1 && this.headingMultipleFamilies != null)
            {
                subject.DataRecords.Add(headingMultipleFamilies);
            }

            // Records are added in wrapper order. That is the filter's family order, with any solo
            // note wrapper placed by its sort date.
            for (int personIndex = 0; personIndex < familyWrappers.Count; personIndex++)
            {
                var familyWrapper = familyWrappers[personIndex];
                subject.DataRecords.Add(familyWrapper.FamilyData);
            }
        }

        private List<FamilyDataWrapper> GetFamilyWrappers(Person subject)
        {
            List<FamilyDataWrapper> familyWrappers = new List<FamilyDataWrapper>();
            // The families come from the FamilyParticipants filter set up in
            // InitializeFamilyTagType.
            List<Family> families = this.familyParticipants.GetFilteredFamiliesOfParent(subject);
            for (int familyIndex = 0; familyIndex < families.Count; familyIndex++)
            {
                var family = families[familyIndex];
                FamilyDataWrapper wrapper = this.GetFamilyWrapper(family, subject);
                if (wrapper is not null)
                {
                    familyWrappers.Add(wrapper);
                }
            }

            //Always check for a Family Section Note even if there are no families as there could
            //be an FSN whose parents weren't actually married
            if (this._fsnTagType is not null)
            {
                // Runs even when no families were found, so a subject with only a note event still
                // gets a section.
                this.AddSoloFsnWrapper(subject, familyWrappers);
            }

            return familyWrappers;
        }

        /// <summary>
        /// There was at least on Family Section Note for the family section.  The FSN
        /// either isn't attached to a family or the FSN has children with a partner that aren't
        /// linked to their recorded family.
        /// </summary>
        /// <param name="subject"></param>
        /// <param name="wrappers"></param>
        private void AddSoloFsnWrapper(Person subject, List<FamilyDataWrapper> wrappers)
        {
            // With a null partner, only a note event whose subject is primary and that records no
            // other principal matches.
            TagEvent nonPartnerFsn = this.GetFsnEventForPartner(subject, null);
            if (nonPartnerFsn is not null)
            {
                // Null when some wrapper already has no partner, so at most one partnerless
                // wrapper is added.
                FamilyDataWrapper wrapper = GetSoloFamilyWrapper(subject, wrappers);
                if (wrapper is not null)
                {
                    // The note's sort date is given to the synthetic family so the wrapper can be
                    // placed among the real families.
                    wrapper.Family.AssignSortDate(nonPartnerFsn.SortDate);
                    var added = false;
                    // Inserts the wrapper before the first family with a later sort date. Example:
                    // existing dates A < C and a note date B between them puts the wrapper at
                    // index 1. Equal dates never compare as -1, so the solo wrapper goes after
                    // them. If nothing is later, it is appended.
                    foreach (var someWrapper in wrappers)
                    {
                        if (wrapper.Family.SortDate.CompareTo(someWrapper.Family.SortDate) == -1)
                        {
                            wrappers.Insert(wrappers.IndexOf(someWrapper), wrapper);
                            added = true;
                            // The break must follow the Insert at once, because the list was
                            // changed while it was being enumerated.
                            break;
                        }
                    }
                    if (!added)
                    {
                        wrappers.Add(wrapper);
                    }
                }
            }
        }

        private static FamilyDataWrapper GetSoloFamilyWrapper(Person subject, List<FamilyDataWrapper> wrappers)
        {
            //If there is already a wrapper without a partner then don't create another one
            foreach(var existingWrapper in wrappers)
            {
                // Any existing wrapper without a partner blocks a second one.
                if (existingWrapper.Partner is null) return null;
            }
            // A synthetic family with id -1 whose only participant is the subject, under the role
            // "Subject".
            var family = new Family(-1);
            family.Participants.Add(new Participant(subject, Participant.CodeByGenderForParent(subject), true, "Subject"));
            // The family data has no partner, no children and no exhibits. AddFamilySectionNote
            // fills in its heading and note later.
            var familyData = new FormatDataFamily(null, new List<FormatDataPersonChild>(), null);

            var wrapper = new FamilyDataWrapper
            {
                Subject = subject,
                Partner = null,
                FamilyData = familyData,
                Family = family,
                Participants = family.Participants
            };
            return wrapper;
        }

        /// <summary>
        /// Walks the participants once. Child-role participants become numbered child records, and
        /// a partner-role participant sets the partner; with more than one, the last one wins.
        /// Participants with any other role are ignored.
        /// </summary>
        private FamilyDataWrapper GetFamilyWrapper(Family family, Person subject)
        {
            FormatDataPersonPartner partnerData = null;
            Person partner = null;
            var children = new List<FormatDataPersonChild>();
            for (int participantIndex = 0; participantIndex < family.Participants.Count; participantIndex++)
            {
                var participant = family.Participants[participantIndex];
                if (participant.Role == this.roleChild)
                {
                    // The number is children.Count + 1, so children are numbered 1, 2, 3 in
                    // participant order, whatever other participants lie between them.
                    var personRecord = this.GetPersonRecord(subject, participant, children.Count + 1);
                    if (personRecord is FormatDataPersonChild child)
                    {
                        if (this._prefix.ShowPrefix && this._prefixForChildren)
                        {
                            child.ShowPrefix = true;
                            child.Prefix = this._prefix.GetPrefix(participant.Person);
                        }
                        children.Add(personRecord as FormatDataPersonChild);
                    }
                }
                else if (participant.Role == this.rolePartner)
                {
                    partner = participant.Person;
                    // For a non-child role, GetPersonRecord returns a FormatDataPersonPartner, so
                    // this cast yields that record.
                    partnerData = this.GetPersonRecord(subject, participant, 0) as FormatDataPersonPartner;
                    if (this._prefix.ShowPrefix && this._prefixForSpouses)
                    {
                        partnerData.ShowPrefix = true;
                        partnerData.Prefix = this._prefix.GetPrefix(participant.Person);
                    }
                }
            }
            // The exhibits argument is null when the family has no exhibit output.
            var familyData = new FormatDataFamily(partnerData, children, this.GetFamilyExhibits(family, subject));

            var wrapper = new FamilyDataWrapper
            {
                Subject = subject,
                Partner = partner,
                FamilyData = familyData,
                Family = family,
                Participants = family.Participants
            };

            return wrapper;
        }

        private FormatDataExhibits GetFamilyExhibits(Family family, Person subject)
        {
            // Returns null when the database has no family exhibits or this family has none.
            if (!Database.HasFamilyExhibits || family.Exhibits.Count < 1) return null;

            var htmlBuilder = new HtmlBuilder { IsXHtml = this._oc.IsXHtml };
            this._oc.ExhibitsHandler.AddFamilyExhibits(htmlBuilder, family, subject);

            // Returns null when the exhibits handler wrote nothing.
            return htmlBuilder.StringBuilder.Length == 0 ? null : new FormatDataExhibits(FormatDataExhibitsSection.Family, htmlBuilder.ToString(), PrimaryStatusFilter.None, false);
        }

        private void AddHeadings(List<FamilyDataWrapper> families)
        {
            // Without families there is nothing to format, so the date formats are not swapped
            // either.
            if (families.Count == 0) return;

            var familyNumber = 0;
            var stringBuilder = new StringBuilder();

            // Swaps the person-entry date and lifespan formats for the family-section ones while
            // the headings are formatted. The finally block restores them even if formatting
            // throws.
            GenDateFormat dateholder = this._oc.DateFormats.PersonEntryDate;
            GenLifespanFormat lifespanholder = this._oc.DateFormats.PersonEntryLifespan;
            this._oc.DateFormats.PersonEntryDate = this._oc.DateFormats.FamilySectionDate;
            this._oc.DateFormats.PersonEntryLifespan = this._oc.DateFormats.FamilySectionLifespan;

            try
            {
                // Every wrapper carries the same subject, so the first one is pushed. It is popped
                // in the finally block.
                this._oc.SubjectPush(families[0].Subject);

                foreach (FamilyDataWrapper family in families)
                {
                    familyNumber++;
                    // When a Family Section Note produces a heading, the generated label and value
                    // are skipped for that family. familyNumber has already been incremented, so
                    // the numbering still counts skipped families.
                    if (this._fsnTagType is not null)
                    {
                        this.AddFamilySectionNote(family);
                        if (!family.FamilyData.Heading.IsNullOrEmpty())
                        {
                            continue;
                        }
                    }

                    // The family's participants plus its marriage date. The null-conditional chain
                    // gives a null date for a family without a marriage, such as the synthetic
                    // solo family.
                    var tagEvent = new TagEvent(this.familyTagType)
                    {
                        Participants = family.Participants,
                        Date = family.Family?.Marriage?.Date,
                    };
                    // "Number" is set only when there are two or more families. Example: three
                    // families get "1", "2" and "3" in list order.
                    if (families.Count > 1)
                    {
                        tagEvent.Memo["Number"] = familyNumber.ToString();
                    }

                    this._oc.SentenceDispatcher.VariableContext.Tag = tagEvent;
                    // LastNamed is cleared before each of the two sentences, so neither one starts
                    // from a person named in earlier output.
                    this._oc.SentenceDispatcher.VariableContext.LastNamed = null;
                    this._oc.FormatSentence(this._labelSentence.GetItems(this._oc.Parser), stringBuilder);
                    family.FamilyData.Label = stringBuilder.ToString();

                    //Reuse the string builder
                    stringBuilder.Clear();
                    this._oc.SentenceDispatcher.VariableContext.LastNamed = null;
                    this._oc.FormatSentence(this._valueSentence.GetItems(this._oc.Parser), stringBuilder);
                    family.FamilyData.Value = stringBuilder.ToString();
                    // Cleared again so the next family's label starts empty.
                    stringBuilder.Clear();
                }
            }
            finally
            {
                this._oc.SubjectPop();
                this._oc.DateFormats.PersonEntryDate = dateholder;
                this._oc.DateFormats.PersonEntryLifespan = lifespanholder;
            }
        }

        /// <summary>
        /// Adds the Family Sections Note's heading and note to the FamilyDataWrapper.
        /// </summary>
        /// <param name="familyWrapper"></param>
        private void AddFamilySectionNote(FamilyDataWrapper familyWrapper)
        {
            // Without a matching note event, Heading stays empty and AddHeadings formats the
            // generated sentences.
            var fsn = this.GetFsnEvent(familyWrapper);
            if (fsn is null) return;

            //RoleSubject, RolePartner, AllSpouses in Person Entry Item Setup ignored for Event Notes
            var subject = familyWrapper.Subject;
            var subjectParticipant = fsn.Participants.Get(subject);

            this._oc.SentenceDispatcher.VariableContext.Tag = fsn;

            // The sentence items for the subject's participation in the note event. When they are
            // null, no heading or note is set.
            var items = this._oc.SentenceItems.GetItems(subject, fsn, subjectParticipant);
            if (items is not null)
            {
                var template = new StringBuilder();
                var html = new HtmlBuilder();
                // Always 0 here, since the builder is new. It marks where newline replacement
                // starts.
                var offset = template.Length;

                this._oc.SentenceDispatcher.VariableContext.IsContinued = false;  //Report subject property when encountered and reset to false
                this._oc.FormatSentence(items, template);
                if (template.Length > 0)
                {
                    // Embedded exhibits can come before the text. The class replacement is limited
                    // to the range just written. Example: "gs-img x" becomes "gs-img gs-img-pre
                    // x".
                    if (this._oc.EmbeddedExhibitsFirst && fsn.Exhibits.Count > 0)
                    {
                        var count = html.StringBuilder.Length;
                        this._oc.ExhibitsHandler.AddTagExhibits(html, fsn, subjectParticipant, ExhibitPage.OnlyEmbedded);
                        if (html.StringBuilder.Length > count)
                        {
                            html.StringBuilder.Replace("\"gs-img ", "\"gs-img gs-img-pre ", count, html.StringBuilder.Length - count);
                        }
                    }

                    this.AddCitationReferences(subject, fsn, template);

                    // A trailing space separates the sentence text from any exhibits appended
                    // after it.
                    template.Append(' ');
                    if (this._oc.ReplaceTagNewLines)
                    {
                        StringUtilities.ReplaceNewLinesWithBreak(template, offset);
                    }
                    // Output order is: embedded exhibits (when EmbeddedExhibitsFirst), then the
                    // text, then the other exhibits, then embedded exhibits (when they are not
                    // first).
                    html.Append(template.ToString());
                    this._oc.ExhibitsHandler.AddTagExhibits(html, fsn, subjectParticipant, ExhibitPage.OtherThanEmbedded);
                    if (!this._oc.EmbeddedExhibitsFirst)
                    {
                        this._oc.ExhibitsHandler.AddTagExhibits(html, fsn, subjectParticipant, ExhibitPage.OnlyEmbedded);
                    }
                }

                // Splits the output on the two markers. The text after the heading code, up to the
                // note code or the end, becomes Heading. The text after the note code becomes
                // Note. A missing marker leaves that part unset, and a negative or zero length is
                // skipped.
                if (html.Length > 0)
                {
                    string hn = html.ToString().Trim();
                    int start = hn.IndexOf(RoleTemplate.kFsnHeadingCode);
                    int end = hn.IndexOf(RoleTemplate.kFsnNoteCode);

                    if (start != -1)
                    {
                        start += RoleTemplate.kFsnHeadingCode.Length;
                        int length = end == -1 ? hn.Length - start : end - start;
                        if (length > 0)
                        {
                            familyWrapper.FamilyData.Heading = hn.Substring(start, length);
                        }
                    }
                    if (end != -1)
                    {
                        end += RoleTemplate.kFsnNoteCode.Length;
                        int length = hn.Length - end;
                        // Example: output ending in the note code followed by "." gives length 1
                        // at '.', so no note is set.
                        if (length == 1 && hn[end] == '.') length = 0;  //Period wrapped in [[]] and end of sentence so don't use
                        if (length > 0)
                        {
                            familyWrapper.FamilyData.Note = hn.Substring(end, length);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Trys to get the family section note for a subject and any child and partner.
        /// </summary>
        /// <param name="familyWrapper"></param>
        /// <remarks>
        /// If there is a partner the FSN must be with the subject and that partner
        /// </remarks>
        private TagEvent GetFsnEvent(FamilyDataWrapper familyWrapper)
        {
            // A partner that the person filter hides from notes yields no note event for that
            // family.
            if (familyWrapper.Partner is not null && !(this._oc.PersonFilter.ShowTagFsn(familyWrapper.Partner)))
            {
                return null;
            }

            return GetFsnEventForPartner(familyWrapper.Subject, familyWrapper.Partner);
        }

        /// <summary>
        /// If the subject has an fsn with the given partner (which may be null).
        /// </summary>
        /// <remarks>
        /// Works for null partner without the check above because if the FSN has identified a partner
        /// and the partner is given then they won't be found here.
        /// </remarks>
        private TagEvent GetFsnEventForPartner(Person subject, Person partner)
        {
            // Returns the first tag of the Family Section Note type in which the subject is
            // primary. With a null partner, the event must record no other principal. Otherwise,
            // the other principal must be primary and be that same partner.
            var subjectTags = subject.Tags;
            for (int index = 0; index < subjectTags.Count; index++)
            {
                var tag = subjectTags[index];
                if (tag is TagEvent tagEvent && tagEvent.TagType == this._fsnTagType && tagEvent.Participants.Get(subject).IsPrimary)
                {
                    var partnerParticipant = tagEvent.Participants.GetOtherPrincipal(subject);
                    if (partnerParticipant is null)
                    {
                        if (partner is null) return tagEvent;
                    }
                    else if (partnerParticipant.IsPrimary && partnerParticipant.Person == partner)
                    {
                        return tagEvent;
                    }
                }
            }
            return null;
        }

        private FormatDataPerson GetPersonRecord(Person subject, Participant participant, int number)
        {
            var person = participant.Person;
            // The name and lifespan are shown as a link or plain name. The lifespan stays empty
            // unless the person filter allows it.
            string formattedName = person.Name.Format(null, PartsFormatType.None);
            string lifespan = string.Empty;
            if (this._oc.PersonFilter.ShowPersonByArea(person, PersonFilterArea.HasLifespan))
            {
                lifespan = this._oc.DateFormats.FamilySectionLifespan.Format(person.Birth, person.Death);
            }

            if (participant.Role == this.roleChild)
            {
                // Only whether the count is above zero matters here. A child shared by two
                // families is counted twice.
                var hasChildren = this.GetChildrenCount(person) > 0;
                var label = this.GetChildLabel(subject, participant);
                return new FormatDataPersonChild(participant, this._oc.PersonLink.GetLinkOrName(person.ID, formattedName), lifespan, participant.IsPrimary, this.showNonPrimary, number, hasChildren, label);
            }
            else
            {
                return new FormatDataPersonPartner(person, this._oc.PersonLink.GetLinkOrName(person.ID, formattedName), lifespan);
            }
        }

        private string GetChildLabel(Person subject, Participant participant)
        {
            // The label comes from LabelMother when the subject's gender is 'F', otherwise from
            // LabelFather. A label with no set returns an empty string. Any child gender other
            // than 'F', including '?', gets the Son wording.
            string label = subject.Gender == 'F' ? participant.LabelMother : participant.LabelFather;
            if (label.IsNullOrEmpty())
            {
                return string.Empty;
            }
            else if (this.labelSets.TryGetValue(label, out ParentRelationshipSet set))
            {
                return participant.Person.Gender != 'F' ? set.Son : set.Daughter;
            }
            return string.Empty;
        }

        private int GetChildrenCount(Person person)
        {
            // Counts the visible child participants in every family where the person is a parent.
            List<Family> families = person.Families;
            int count = 0;
            for (int familyIndex = 0; familyIndex < families.Count; familyIndex++)
            {
                var family = families[familyIndex];
                if (family.Participants.IsParent(person))
                {
                    for (int participantIndex = 0; participantIndex < family.Participants.Count; participantIndex++)
                    {
                        if (this.GetChildrenFilter(family.Participants[participantIndex])) count++;
                    }
                }
            }
            return count;
        }

        private bool GetChildrenFilter(Participant participant)
        {
            // A participant counts only when it is a child and the person filter shows that person
            // in the child area.
            if (participant.IsChild && this._oc.PersonFilter.ShowPersonByArea(participant.Person, PersonFilterArea.IsChild))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used to associate all three formatted values with the same family and partner.
        /// </summary>
        private class FamilyDataWrapper
        {
            /// <summary>
            /// Partner is null for a partnerless wrapper. GetSoloFamilyWrapper and GetFsnEvent both
            /// test for that. FamilyData is the record added to the subject and later filled by
            /// AddHeadings.
            /// </summary>
            public Person Subject;
            public Person Partner;
            public FormatDataFamily FamilyData;
            public Participants Participants;
            public Family Family;
        }
    }
}
