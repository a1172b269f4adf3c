/*
 * Builds one chapter's list of people and renders it across one or more pages. The list comes from
 * one of four sources: a subject's ancestors, a progenitor's descendants (optionally with their
 * spouses), every person matching the criteria filter, or people picked by ID in the properties.
 * The constructor reads the settings. A low-priority AddPeople call fills the list through
 * AddPerson, which drops repeats using a per-ID bit array, and then splits the list into pages of
 * 25. RenderPeople is then called once per page and advances a shared render index. On the first
 * call it can emit an embedded list of people, whose PersonChanged event inserts heading rows.
 * Headings are written by temporarily changing the output context's sentence state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalnoVia.Html;
using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Criteria;
using CalnoVia.Properties;
using CalnoVia.Utility;
using CalnoVia.Xml;

namespace GedcomPublisher {
    internal class ChapterPeople : GedSite.UserItem, IChapterMembers {
        private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()!);

        // emitted by its chapter (Chapter.EmitChapterMembers), never as an item
        public override void EmitContent(GedSite.Page page, HtmlBuilder html) { }

        /// <summary>
        /// Snapshot of a lineage node's generation, parent and partner. Comparing the snapshots of
        /// two consecutive listed people tells whether a new generation, family or couple starts. A
        /// null node gives generation -1 and no parent or partner, so the first real node normally
        /// registers a change.
        /// </summary>
        private readonly struct LineageState {
            private readonly int _generation;
            private readonly Person? _parent;
            private readonly Person? _partner;

            /// <summary>
            /// For a descendant node, Parent is the person of the node it descends through and
            /// Partner is that person's co-parent. A node without a parent gets a null Partner.
            /// </summary>
            public LineageState(IDescendantNode? node) {
                // The else branch leaves _partner alone, so it must receive its null value here
                // before either branch runs.
                _partner = null;
                if (node != null) {
                    _generation = node.Generation;
                    _parent = node.Parent?.Person;
                    _partner = GetPartner(node);
                } else {
                    _generation = -1;
                    _parent = null;
                }
            }

            public int Generation {
                [System.Diagnostics.DebuggerStepThrough]
                get { return _generation; }
            }

            public Person? Parent {
                [System.Diagnostics.DebuggerStepThrough]
                get { return _parent; }
            }

            public Person? Partner {
                [System.Diagnostics.DebuggerStepThrough]
                get { return _partner; }
            }

            /// <summary>
            /// If the parent node's person is the father, the mother is returned; in every other
            /// case the father is returned. Example: descending through the mother yields the
            /// father as partner.
            /// </summary>
            private static Person? GetPartner(IDescendantNode node) {
                if (node.Parent == null) {
                    return null;
                }

                if (node.Parent.Person == node.Person.Father) {
                    return node.Person.Mother;
                }

                return node.Person.Father;
            }

            /// <summary>
            /// For an ancestor node, Parent is the node's own person and Partner is the partner
            /// recorded on the node. A father and mother therefore carry the same two people in
            /// swapped positions.
            /// </summary>
            public LineageState(IAncestorNode? node) {
                if (node != null) {
                    _generation = node.Generation;
                    _parent = node.Person;
                    _partner = node.Partner;
                } else {
                    _generation = -1;
                    _parent = null;
                    _partner = null;
                }
            }

            public bool GenerationChange(LineageState other) {
                return Generation != other.Generation;
            }

            /// <summary>
            /// True when either the parent or the partner differs (compared with ==). Used for
            /// descendants, where siblings of one couple share both values.
            /// </summary>
            public bool FamilyChange(LineageState other) {
                return Parent != other.Parent || Partner != other.Partner;
            }

            /// <summary>
            /// Compares crosswise: this Parent against the other's Partner, and this Partner
            /// against the other's Parent. Example: father F (parent F, partner M) followed by
            /// mother M (parent M, partner F) gives false, so the couple gets one heading. The next
            /// father listed starts a new couple.
            /// </summary>
            public bool CoupleChange(LineageState other) {
                return Parent != other.Partner || Partner != other.Parent;
            }
        }

        /// <summary>
        /// One entry in the chapter's list. It holds the person, the heading flags computed when
        /// the person was collected, and the lineage node split by its interface type. Both nodes
        /// are null for spouses and for filtered or picked people.
        /// </summary>
        private class PersonItem {
            private readonly IAncestorNode? _ancestorNode;
            private readonly IDescendantNode? _descendantNode;
            private readonly bool _familyChange;
            private readonly bool _generationChange;
            private readonly Person _person;

            public IAncestorNode? AncestorNode {
                [System.Diagnostics.DebuggerStepThrough]
                get { return _ancestorNode; }
            }

            public IDescendantNode? DescendantNode {
                [System.Diagnostics.DebuggerStepThrough]
                get { return _descendantNode; }
            }

            public bool FamilyChange {
                [System.Diagnostics.DebuggerStepThrough]
                get { return _familyChange; }
            }

            public bool GenerationChange {
                [System.Diagnostics.DebuggerStepThrough]
                get { return _generationChange; }
            }

            public Person Person {
                [System.Diagnostics.DebuggerStepThrough]
                get { return _person; }
            }

            public PersonItem(Person person, bool generationChange, bool familyChange, ILineageNode? node) {
                _person = person;
                _generationChange = generationChange;
                _familyChange = familyChange;
                // The "as" casts leave whichever node field does not match the node's type null.
                _ancestorNode = node as IAncestorNode;
                _descendantNode = node as IDescendantNode;
            }

            /// <summary>
            /// Uses the descendant node first, then the ancestor node, and -1 without either.
            /// People added without a node therefore fail every Generation &gt; 0 heading test.
            /// </summary>
            public int Generation {
                get {
                    if (DescendantNode != null) {
                        return DescendantNode.Generation;
                    }

                    if (AncestorNode != null) {
                        return AncestorNode.Generation;
                    }

                    return -1;
                }
            }
        }

        private enum ChapterPeopleMode {
            Ancestors,
            Descendants,
            Filtered,
            Picked
        }

        /// <summary>
        /// Group size used by AssignPeopleToPages; each page holds at most this many people.
        /// </summary>
        private const int kPeoplePerPage = 25;

        /// <summary>
        /// Maps a person ID to that person's index in _people, so OnLopPersonChanged can find the
        /// item for a list row.
        /// </summary>
        private readonly Dictionary<int, int> _personIndex;
        private readonly List<PersonItem> _people;
        private PageAssignments _pageAssignments;
        private CriteriaTerm _filter;
        private ChapterPeopleMode _mode;
        /// <summary>
        /// One bit per person ID, marking people already in this chapter. It exists only while
        /// AddPeople runs.
        /// </summary>
        private BooleanBitArray? _selectedPeople;
        /// <summary>
        /// Index of the next person to render. It persists across RenderPeople calls; 0 means
        /// nothing has been rendered yet.
        /// </summary>
        private int _renderIndex;
        private int _maxGeneration;
        private int _minGeneration;
        private int _subjectId;
        /// <summary>
        /// Added to a person's generation before the generation word is looked up.
        /// </summary>
        private int _generationOffset;
        private bool _includeSpouses;
        private bool _includeGenerationHeadings;
        private bool _includeGenerationHeadingsList;
        /// <summary>
        /// Set only in Ancestors mode, like the family flags are set only in Descendants mode. In
        /// the other modes these flags keep their default false, so those headings never appear.
        /// </summary>
        private bool includeCoupleHeadings;
        private bool _includeCoupleHeadingsList;
        private bool _includeFamilyHeadings;
        private bool _includeFamilyHeadingsList;
        private Descendants? _descendants;
        private GenTagType? _familyTagType;
        private RoleTemplate? _familySentence;
        private RoleTemplate? _generationSentence;
        private GedSite.FamilyParticipants? _familyParticipants;
        private bool _addReferences;
        private string? _sortOption;

        private Person? _subject;
        private TagEvent? _generationEvent;
        private bool _lopEnabled;
        private string? _lopSort;
        private string? _generationWordStringKey;
        private string? _sequenceNumberFormat;

        /// <summary>
        /// Reads the settings shared by all modes, then branches on the element's "k" attribute.
        /// Any value that is not descendants, ancestors or picked selects Filtered mode. Any
        /// exception is logged with the item's title and rethrown.
        /// </summary>
        public ChapterPeople(GedSite.OutputContext oc, PropertiesContext pc, System.Xml.XmlElement element, int id) : base(oc, pc, element, id) {
            _personIndex = new Dictionary<int, int>();
            _people = new List<PersonItem>();
            _renderIndex = 0;
            try {
                PropertyFile pf = oc.PropertiesContext.File;

                _pageAssignments = oc.PageAssignments;
                _sequenceNumberFormat = pf.GetValueString("people.seq-no-format");

                PageBreak = pf.GetValueBoolean(element, "item.page-break");

                var parent = element.SelectSingleElement("p[@k='criteria-tree']");
                _filter = CriteriaTree.GetFilter(oc.PropertiesContext, parent);

                if (element.GetAttribute("k") == "item-chapter-people-descendants") {
                    _mode = ChapterPeopleMode.Descendants;
                    _generationWordStringKey = "strings-generations.words";
                    _minGeneration = pf.GetValueInt(element, "item.min-generation");
                    _maxGeneration = pf.GetValueInt(element, "item.max-generation");
                    _subjectId = pf.GetValueInt(element, "item.progenitor");
                    _generationOffset = pf.GetValueInt(element, "item-chapter-people-descendants.generation-offset");
                    _includeSpouses = pf.GetValueBoolean(element, "item-chapter-people-descendants.include-spouses");
                    _includeGenerationHeadings = pf.GetValueBoolean(element, "item-chapter-people-descendants.include-generation-headings");
                    // The non-short-circuit & still reads the list setting, but the list heading
                    // is only on when the main heading is also on.
                    _includeGenerationHeadingsList = _includeGenerationHeadings & pf.GetValueBoolean(element, "item-chapter-people-descendants.list-generation-headings");
                    _includeFamilyHeadings = pf.GetValueBoolean(element, "item-chapter-people-descendants.include-family-headings");
                    _includeFamilyHeadingsList = _includeFamilyHeadings & pf.GetValueBoolean(element, "item-chapter-people-descendants.list-family-headings");
                    // Placed last in the branch because it reads _mode and _subjectId, which must
                    // already be set.
                    InitializeHeadingTagTypes(element);
                } else if (element.GetAttribute("k") == "item-chapter-people-ancestors") {
                    _mode = ChapterPeopleMode.Ancestors;
                    _generationWordStringKey = "strings-generations.words-ancestors";
                    _minGeneration = pf.GetValueInt(element, "item.min-generation");
                    _maxGeneration = pf.GetValueInt(element, "item.max-generation");
                    _subjectId = pf.GetValueInt(element, "item.subject");
                    _generationOffset = pf.GetValueInt(element, "item-chapter-people-ancestors.generation-offset");
                    _includeGenerationHeadings = pf.GetValueBoolean(element, "item-chapter-people-ancestors.include-generation-headings");
                    _includeGenerationHeadingsList = _includeGenerationHeadings & pf.GetValueBoolean(element, "item-chapter-people-ancestors.list-generation-headings");
                    includeCoupleHeadings = pf.GetValueBoolean(element, "item-chapter-people-ancestors.include-couple-headings");
                    _includeCoupleHeadingsList = includeCoupleHeadings & pf.GetValueBoolean(element, "item-chapter-people-ancestors.list-couple-headings");
                    InitializeHeadingTagTypes(element);
                } else if (element.GetAttribute("k") == "item-chapter-people-picked") {
                    _mode = ChapterPeopleMode.Picked; // people listed in properties
                } else {
                    _mode = ChapterPeopleMode.Filtered; // people chosen by name and filter
                    _sortOption = pf.GetValueString(element, "item.people-sort");
                }

                // The embedded list settings are read in every mode.
                _lopEnabled = pf.GetValueBoolean(element, "item-chapter-people.lop-enabled");
                _lopSort = pf.GetValueString(element, "item-chapter-people.lop-sort");
                _addReferences = _pc.File.GetValueBoolean(_valueElement, "item.add-references-elop");
            } catch (Exception) {
                log.Error("Error making {0} '{1}'", GetType().Name, GetTitle());
                throw;
            }
        }

        public int Count {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _people.Count; }
        }

        public bool PageBreak { get; private set; }

        /// <summary>
        /// Builds the "family" tag type with subject, partner and child roles, plus the couple or
        /// family sentence and the generation sentence. It also builds a single generation event
        /// whose participants are the subject and each distinct spouse from the subject's filtered
        /// families. Every generation heading reuses that one event.
        /// </summary>
        private void InitializeHeadingTagTypes(System.Xml.XmlElement valueElement) {
            _familyTagType = new GenTagType("family", TagGroup.Relationship, "Family");
            if (_mode == ChapterPeopleMode.Ancestors) {
                _familySentence = new RoleTemplate(UseFamilyLifespanFormat(GetTemplate(valueElement, "couple-template")));
            } else if (_mode == ChapterPeopleMode.Descendants) {
                _familySentence = new RoleTemplate(UseFamilyLifespanFormat(GetTemplate(valueElement, "family-template")));
            }

            // In Ancestors mode the fallback key gets the "-ancestors" suffix, so ancestor
            // chapters have their own default generation sentence.
            _generationSentence = new RoleTemplate(UseFamilyLifespanFormat(GetTemplate(valueElement, "generation-template", _mode == ChapterPeopleMode.Ancestors ? "-ancestors" : "")));

            string roleMainCoupleSubject = _pc.GetStringsValue("strings-family-heading-sentences.role-subject");
            _familyTagType.AddRole(Role.NoTemplateRole(roleMainCoupleSubject, _pc.GetStringsValue("strings-family-heading-sentences.role-subject-label")));
            string roleMainCoupleOther = _pc.GetStringsValue("strings-family-heading-sentences.role-partner");
            _familyTagType.AddRole(Role.NoTemplateRole(roleMainCoupleOther, _pc.GetStringsValue("strings-family-heading-sentences.role-partner-label")));
            string roleChild = _pc.GetStringsValue("strings-family-heading-sentences.role-child");
            _familyTagType.AddRole(Role.NoTemplateRole(roleChild, _pc.GetStringsValue("strings-family-heading-sentences.role-child-label")));

            _familyParticipants = new GedSite.FamilyParticipants(_oc) { AllSpouses = true, RoleSubject = roleMainCoupleSubject, RolePartner = roleMainCoupleOther, RoleChild = roleChild };

            _subject = Database.People.GetItem(_subjectId);
            _generationEvent = new TagEvent(_familyTagType);
            _generationEvent.Participants.Add(new Participant(_subject, ParticipantCode.InSentence, live: true, roleMainCoupleSubject));
            IEnumerable<Family> ff = _familyParticipants.GetFilteredFamiliesOfParent(_subject);
            foreach (Family f in ff) {
                Participant? p = f.Participants.GetSpouseOf(_subject);
                if (p != null) {
                    // A spouse who appears in several families is added only once.
                    if (_generationEvent.Participants.Get(p.Person) == null) {
                        _generationEvent.Participants.Add(new Participant(p.Person, ParticipantCode.InSentence, live: true, role: roleMainCoupleOther));
                    }
                }
            }
        }

        /// <summary>
        /// Every token ending in ":LSP]" is rewritten to end in ":LSP:F]" instead. Other text is
        /// unchanged.
        /// </summary>
        private static string UseFamilyLifespanFormat(string sentence) {
            return sentence.Replace(":LSP]", ":LSP:F]");
        }

        /// <summary>
        /// Reads the key from the mode's own section; every mode except Ancestors uses the
        /// descendants section. If the trimmed value is empty, it falls back to
        /// "strings-generations" with key+suffix. Example: "generation-template" in Ancestors mode
        /// falls back to "generation-template-ancestors".
        /// </summary>
        private string GetTemplate(System.Xml.XmlElement valueElement, string key, string suffix = "") {
            string activeSectionPath = _mode == ChapterPeopleMode.Ancestors ? "item-chapter-people-ancestors" : "item-chapter-people-descendants";
            string value = _pc.File.GetValueString(valueElement, activeSectionPath, key).Trim();
            if (string.IsNullOrEmpty(value)) {
                value = _pc.GetStringsValue("strings-generations", key+suffix);
            }

            return value;
        }

        /// <summary>
        /// Does its work only for the low-priority pass; every other priority returns 0 without
        /// collecting anyone. After collecting, pages are assigned and the number of people is
        /// returned.
        /// </summary>
        public int AddPeople(MemberSelectionPriority priority) {
            if (priority != MemberSelectionPriority.LowPriority) {
                return 0;
            }

            // Sized HighestID + 1 so that every person ID is a valid index.
            _selectedPeople = new BooleanBitArray(Database.People.HighestID + 1);
            switch (_mode) {
                case ChapterPeopleMode.Ancestors:
                    AddPeopleAncestors();
                    break;
                case ChapterPeopleMode.Descendants:
                    AddPeopleDescendants();
                    break;
                case ChapterPeopleMode.Filtered:
                    AddPeopleFiltered();
                    break;
                case ChapterPeopleMode.Picked:
                    AddPeoplePicked();
                    break;
                default:
                    throw new ArgumentException("Invalid Chapter People mode");
            }
            // Released once collection is done. AddPerson is reached only from the Add* methods
            // called above, while this array exists.
            _selectedPeople = null;

            AssignPeopleToPages();
            return Count;
        }

        /// <summary>
        /// Numbers people in list order, continuing the output context's running counter and
        /// formatting with the seq-no format. Because of the pre-increment, a counter at 40 gives
        /// 41, 42 and so on.
        /// </summary>
        public void AssignSequenceNumbers() {
            for (int i = 0; i < _people.Count; i++) {
                _people[i].Person.Attributes["SeqNo"] = (++_oc.PersonIndex).ToString(_sequenceNumberFormat);
            }
        }

        /// <summary>
        /// Keeps ancestors that are inside the generation range, have no explicit inclusion
        /// setting, are not yet on a page and pass the filter. The prior state is updated only for
        /// people actually added, so a heading compares against the previously added person, not
        /// against skipped nodes.
        /// </summary>
        private void AddPeopleAncestors() {
            log.Info("{0} adding ancestors of {1} to {2}", GetType().Name, _subjectId.ToString(), GetTitle());

            Person? subject = Database.People.GetItem(_subjectId);
            var nn = new AncestorNodes { MaxGeneration = _maxGeneration };
            nn.AddAncestors(subject);
            // Starting from the null state, the first added ancestor normally gets both a
            // generation change and a couple change.
            var priorState = new LineageState((IAncestorNode?)null);
            foreach (IAncestorNode a in nn) {
                if (a.Generation >= _minGeneration && a.Generation <= _maxGeneration && a.Person.Included == PersonIncluded.NotSpecified
                        && !_pageAssignments.PageAssigned(a.Person.ID) && _filter.Evaluate(a.Person)) {
                    var nextState = new LineageState(a);
                    bool generationChange = nextState.GenerationChange(priorState);
                    bool coupleChange = nextState.CoupleChange(priorState);
                    priorState = nextState;
                    // The couple flag is stored in the item's FamilyChange field. RenderPeople
                    // reads that field for couple headings in this mode.
                    AddPerson(a.Person, generationChange, coupleChange, a);
                }
            }

            log.Info("{0} added {1} ancestors", GetType().Name, Count.ToString());
        }

        /// <summary>
        /// Applies the same admission rules as ancestors, but compares by family instead of couple.
        /// Each added descendant's spouses are added right after them without a node, so spouses
        /// leave the prior state untouched.
        /// </summary>
        private void AddPeopleDescendants() {
            log.Info("{0} adding descendants of {1} to {2}", GetType().Name, _subjectId.ToString(), GetTitle());

            Person? subject = Database.People.GetItem(_subjectId);
            _descendants = new Descendants(subject, _maxGeneration + 1);
            _descendants.AddDescendants();

            var priorState = new LineageState((IDescendantNode?)null);
            foreach (IDescendantNode d in _descendants) {
                if (d.Generation >= _minGeneration && d.Generation <= _maxGeneration && d.Person.Included == PersonIncluded.NotSpecified
                        && !_pageAssignments.PageAssigned(d.Person.ID) && _filter.Evaluate(d.Person)) {
                    var nextState = new LineageState(d);
                    bool generationChange = nextState.GenerationChange(priorState);
                    bool familyChange = nextState.FamilyChange(priorState);
                    priorState = nextState;
                    AddPerson(d.Person, generationChange, familyChange, d);
                    if (_includeSpouses) {
                        AddSpouses(d.Person);
                    }
                }
            }

            log.Info("{0} added {1} descendants", GetType().Name, Count.ToString());
        }

        /// <summary>
        /// For each family where the person is a parent, the spouse is added unless excluded,
        /// already present as a descendant node (listed as their own entry), or already on a page.
        /// AddPerson drops any repeat.
        /// </summary>
        private void AddSpouses(Person? person) {
            foreach (Family f in person!.Families) {
                if (f.Participants.IsParent(person)) {
                    Participant? p = f.Participants.GetSpouseOf(person)!;
                    if (p != null) {
                        if (p.Person.Included == PersonIncluded.NotSpecified && _descendants!.GetNode(p.Person) == null) {
                            if (!_pageAssignments.PageAssigned(p.Person.ID)) {
                                AddPerson(p.Person);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans every person in the database and returns with nothing added when there is no
        /// filter. Matches are sorted by the configured option and site culture before being added,
        /// so list order follows the sort.
        /// </summary>
        private void AddPeopleFiltered() {
            log.Info("{0} adding filtered people to {1}", GetType().Name, GetTitle());

            if (_filter == null) {
                return;
            }

            var temp = new List<Person>();
            foreach (Person p in Database.People) {
                if (p.Included == PersonIncluded.NotSpecified && !_pageAssignments.PageAssigned(p.ID)) {
                    if (_filter.Evaluate(p)) {
                        temp.Add(p);
                    }
                }
            }

            Person.Sort(temp, _sortOption, _oc.SiteCulture);
            foreach (Person p in temp) {
                AddPerson(p);
            }

            log.Info("{0} added {1} people", GetType().Name, Count.ToString());
        }

        /// <summary>
        /// Reads the enabled person entries nested under "item-people". It skips IDs with no
        /// person, excluded people and people already on a page, and keeps the order of the
        /// properties. It returns early when there is no filter, although the filter is not applied
        /// to picked people.
        /// </summary>
        private void AddPeoplePicked() {
            log.Info("{0} adding people by ID to {1}", GetType().Name, GetTitle());

            if (_filter == null) {
                return;
            }

            string xpath = string.Format("p[@k='{0}']/p[@k='{1}']", "item-people", "item-person");
            var temp = new List<Person>();
            foreach (System.Xml.XmlElement e in _valueElement.SelectNodes(xpath)) {
                if (_pc.File.GetValueBoolean(e, "item.enabled")) {
                    int id = _pc.File.GetValueInt(e, "item.id");
                    var p = Database.People.GetItemOrNull(id);
                    if (p != null && p.Included == PersonIncluded.NotSpecified && !_pageAssignments.PageAssigned(p.ID)) {
                        temp.Add(p);
                    }
                }
            }

            foreach (Person p in temp) {
                AddPerson(p);
            }

            log.Info("{0} added {1} people", GetType().Name, Count.ToString());
        }

        /// <summary>
        /// The first group of 25 goes on the chapter's own PageId, unless that is -1. Each later
        /// group gets a new page ID from PageKeys. Example: 60 people with PageId 7 give 25 on page
        /// 7, 25 on a new page and 10 on another new page.
        /// </summary>
        private void AssignPeopleToPages() {
            int pageId = PageId;
            int counter = 0;
            foreach (PersonItem item in _people) {
                if (pageId == -1) {
                    pageId = _oc.PageKeys.GetNewPageId();
                }

                _pageAssignments.SetPageId(item.Person.ID, pageId);
                counter++;
                if (counter == kPeoplePerPage) {
                    counter = 0;
                    pageId = -1;
                }
            }
        }

        /// <summary>
        /// Page of the next person to render, or -1 once every person has been rendered. It tells
        /// the caller which page to render next.
        /// </summary>
        public int PersonPageId {
            get {
                if (_renderIndex < _people.Count) {
                    int personId = _people[_renderIndex].Person.ID;
                    return _pageAssignments.GetPageId(personId);
                }

                return -1;
            }
        }

        /// <summary>
        /// Renders the run of consecutive people, starting at _renderIndex, whose page is pageId.
        /// It stops at the first person on another page once at least one matched. If none match,
        /// the index jumps to the end so rendering finishes.
        /// </summary>
        public void RenderPeople(GedSite.Page page, HtmlBuilder html, IRenderPerson renderer, int pageId) {
            // if LOP enabled, render at top of first page 
            if (_lopEnabled && _renderIndex == 0) {
                RenderEmbeddedList(page, html);
            }

            int count = 0; // number of persons with page == pageId
            for (int i = _renderIndex; i < _people.Count; i++) {
                PersonItem item = _people[i];
                if (_pageAssignments.GetPageId(item.Person.ID) == pageId) {
                    // if renderings follow headings, then avoid 2 page breaks in a row; page breaks on first rendering if TOP of chapter or LOP are enabled
                    bool pageBreak = (i != 0 || PageBreak || _lopEnabled);
                    // Whichever element is rendered first for a person carries the page break.
                    // Each heading clears the flag so that later elements do not break again.
                    if (item.GenerationChange && _includeGenerationHeadings) {
                        RenderGenerationChange(item, html, pageBreak, "h1");
                        pageBreak = false;
                    }

                    // Generation > 0 leaves out generation 0 and the -1 of people without a node.
                    if (item.FamilyChange && item.Generation > 0 && includeCoupleHeadings) {
                        RenderCoupleChange(item, html, pageBreak, "h2");
                        pageBreak = false;
                    }

                    if (item.FamilyChange && item.Generation > 0 && _includeFamilyHeadings) {
                        RenderFamilyChange(item, html, pageBreak, "h2", i);
                        pageBreak = false;
                    }

                    renderer.RenderPerson(page, html, _people[i].Person, pageBreak);

                    count++;
                    _renderIndex++;
                } else if (count > 0) {
                    break;
                }
            }

            if (count == 0) {
                _renderIndex = _people.Count;
            }
        }

        /// <summary>
        /// Builds a list-of-people item from this chapter's element and ID. The people stay in
        /// chapter order unless the list sort is something other than "same-as-people". The handler
        /// is attached only while the list is written, so heading rows are inserted only into this
        /// list.
        /// </summary>
        private bool RenderEmbeddedList(GedSite.Page page, HtmlBuilder html) {
            var lop = new GedSite.UserItemListOfPeople(_oc, _pc, _valueElement, ID); // lop == 'list of people'
            var people = new List<Person>(_people.Count);
            foreach (PersonItem item in _people) {
                people.Add(item.Person);
            }
            if (!_lopSort!.Equals("same-as-people")) {
                Person.Sort(people, _lopSort!, _oc.SiteCulture);
            }

            if (!lop.InitializeEmbeddedList(people)) {
                return false;
            }

            lop.PersonChanged += OnLopPersonChanged;
            lop.WriteEmbeddedList(page, html, _addReferences);
            lop.PersonChanged -= OnLopPersonChanged;

            return true;
        }

        /// <summary>
        /// Ignores people who are not in this chapter. Each heading kind is gated by its "list"
        /// setting. Any headings go into one full-width row spanning all columns, using smaller h3
        /// and h4 elements.
        /// </summary>
        private void OnLopPersonChanged(object? sender, GedSite.LopPersonChangedEventArgs e) {
            int index;
            if (!_personIndex.TryGetValue(e.Person.ID, out index)) {
                return;
            }
            HtmlBuilder html = e.HtmlBuilder;
            PersonItem item = _people[index];
            bool generationChange = item.GenerationChange && _includeGenerationHeadingsList;
            bool coupleChange = item.FamilyChange && (item.Generation > 0) && (_includeCoupleHeadingsList);
            bool familyChange = item.FamilyChange && (item.Generation > 0) && (_includeFamilyHeadingsList);
            if (generationChange || coupleChange || familyChange) {
                if (sender is GedSite.UserItemListOfPeople lop) {
                    // close current table if there are less than PeopleFurtherReserve entries left
                    if (_people.Count >= lop.PeoplePerTable && lop.CurrentTablePeople > 0 && lop.CurrentTablePeople > lop.PeoplePerTable - lop.PeoplePerTableReserve) {
                        lop.TableClose(html);
                        lop.TableOpen(html, isContinuation: true);
                    }
                }

                html.TagOpen("tr");
                html.TagOpen("td", HtmlUtility.GetAttribute("colspan", e.Columns.ToString()));
                if (generationChange) {
                    RenderGenerationChange(item, html, false, "h3");
                }

                if (coupleChange) {
                    RenderCoupleChange(item, html, false, "h4");
                }

                if (familyChange) {
                    RenderFamilyChange(item, html, false, "h4", index);
                }

                html.TagClose();
                html.TagClose();
            }
        }

        /// <summary>
        /// Adds the offset to the generation and looks up that number's word, falling back to
        /// digits. Example: generation 2 with offset 1 looks up 3, and shows "3" if that word is
        /// blank. Both memo values get the same word. The finally block restores the person-link
        /// option and closes the heading element.
        /// </summary>
        private void RenderGenerationChange(PersonItem personItem, HtmlBuilder html, bool pageBreak, string headingElement) {
            string cssClass = "gs-pe-generation";
            if (pageBreak) {
                cssClass += " gs-page-break";
            }
            html.TagOpenStart(headingElement).AttributeClass(cssClass).TagOpenEnd();

            int generation = personItem.Generation + _generationOffset;
            string word = _oc.PropertiesContext.GetStringsValue(_generationWordStringKey!, generation).Trim();
            if (string.IsNullOrEmpty(word)) {
                word = generation.ToString();
            }
            _generationEvent!.Memo["Word"] = word;
            _generationEvent.Memo["Number"] = word;

            bool savedOption = _oc.NoPersonLinks;
            try {
                _oc.NoPersonLinks = true;
                _oc.Subject = _subject;
                _oc.SentenceDispatcher.VariableContext.Tag = _generationEvent;
                _oc.SentenceDispatcher.VariableContext.LastNamed = null;
                _oc.FormatSentence(_generationSentence!.GetItems(_oc.Parser), html.StringBuilder);
            } finally {
                _oc.NoPersonLinks = savedOption;
                html.TagClose();
            }
        }

        /// <summary>
        /// Uses the ancestor node. No heading is written when the parent is missing or hidden in
        /// family headings. A hidden partner is simply left out. The sentence is built in a
        /// separate builder, so the heading element is opened only after formatting succeeds.
        /// </summary>
        private void RenderCoupleChange(PersonItem personItem, HtmlBuilder html, bool pageBreak, string headingElement) {
            var familyEvent = new TagEvent(_familyTagType!);
            var state = new LineageState(personItem.AncestorNode);
            if (state.Parent != null && _oc.PersonFilter.ShowPersonByArea(state.Parent, PersonFilterArea.InFamilyHeadings)) {
                familyEvent.Participants.Add(new Participant(state.Parent, ParticipantCode.InSentence, live: true, _familyParticipants!.RoleSubject));
            } else {
                return;
            }

            if (state.Partner != null && _oc.PersonFilter.ShowPersonByArea(state.Partner, PersonFilterArea.InFamilyHeadings)) {
                familyEvent.Participants.Add(new Participant(state.Partner, ParticipantCode.InSentence, live: true, _familyParticipants!.RolePartner));
            }

            bool savedOption = _oc.NoPersonLinks;
            try {
                _oc.NoPersonLinks = true;
                _oc.Subject = state.Parent;
                _oc.SentenceDispatcher.VariableContext.Tag = familyEvent;
                _oc.SentenceDispatcher.VariableContext.LastNamed = null;
                StringBuilder builder = new StringBuilder();
                _oc.FormatSentence(_familySentence!.GetItems(_oc.Parser), builder);
                string htmlClass = "gs-pe-family";
                if (pageBreak) {
                    htmlClass += " gs-page-break";
                }
                html.TagOpenStart(headingElement).AttributeClass(htmlClass).TagOpenEnd();
                html.Append(builder.ToString());
                html.TagClose();
            } finally {
                _oc.NoPersonLinks = savedOption;
            }
        }

        /// <summary>
        /// Like the couple heading, but the event also lists children. The scan starts at the
        /// person itself and adds each following person whose descendant parent and partner match,
        /// stopping at the first mismatch. People without a descendant parent are added as
        /// "ChildSpouse" and the scan continues. Example: [A child of P and Q, A's spouse S, B
        /// child of P and Q, C child of B] gives A, S and B.
        /// </summary>
        private void RenderFamilyChange(PersonItem personItem, HtmlBuilder html, bool pageBreak, string headingElement, int index) {
            var familyEvent = new TagEvent(_familyTagType!);
            var lineageState = new LineageState(personItem.DescendantNode);
            if (lineageState.Parent != null && _oc.PersonFilter.ShowPersonByArea(lineageState.Parent, PersonFilterArea.InFamilyHeadings)) {
                familyEvent.Participants.Add(new Participant(lineageState.Parent, ParticipantCode.InSentence, live: true, _familyParticipants!.RoleSubject));
            } else {
                return;
            }

            if (lineageState.Partner != null && _oc.PersonFilter.ShowPersonByArea(lineageState.Partner, PersonFilterArea.InFamilyHeadings)) {
                familyEvent.Participants.Add(new Participant(lineageState.Partner, ParticipantCode.InSentence, live: true, _familyParticipants!.RolePartner));
            }

            while (index < _people.Count) {
                var childLineageState = new LineageState(_people[index].DescendantNode);
                if (childLineageState.Parent != null) {
                    if (childLineageState.Parent != lineageState.Parent || childLineageState.Partner != lineageState.Partner) {
                        break;
                    }

                    familyEvent.Participants.Add(new Participant(_people[index].Person, ParticipantCode.Child, live: false, _familyParticipants!.RoleChild));
                } else {
                    familyEvent.Participants.Add(new Participant(_people[index].Person, ParticipantCode.Child, live: false, "ChildSpouse"));
                }

                index++;
            }

            bool savedOption = _oc.NoPersonLinks;
            try {
                _oc.NoPersonLinks = true;
                _oc.Subject = lineageState.Parent;
                _oc.SentenceDispatcher.VariableContext.Tag = familyEvent;
                _oc.SentenceDispatcher.VariableContext.LastNamed = null;
                StringBuilder builder = new StringBuilder();
                _oc.FormatSentence(_familySentence!.GetItems(_oc.Parser), builder);
                string htmlClass = "gs-pe-family";
                if (pageBreak) {
                    htmlClass += " gs-page-break";
                }
                html.TagOpenStart(headingElement).AttributeClass(htmlClass).TagOpenEnd();
                html.Append(builder.ToString());
                html.TagClose();
            } finally {
                _oc.NoPersonLinks = savedOption;
            }
        }

        /// <summary>
        /// Adds a person with no node and no heading flags, used for spouses, filtered and picked
        /// people.
        /// </summary>
        private void AddPerson(Person person) {
            AddPerson(person, false, false, null);
        }

        /// <summary>
        /// Skips IDs already selected, so each person appears once per chapter. The index is
        /// recorded before the item is appended, so it equals the new item's position. The bit
        /// check keeps the dictionary Add from seeing a duplicate ID within one AddPeople run.
        /// </summary>
        private void AddPerson(Person person, bool generationChange, bool familyChange, ILineageNode? node) {
            if (_selectedPeople![person.ID]) {
                return;
            }

            _personIndex.Add(person.ID, _people.Count);
            _people.Add(new PersonItem(person, generationChange, familyChange, node));
            _selectedPeople![person.ID] = true;
        }
    }
}
