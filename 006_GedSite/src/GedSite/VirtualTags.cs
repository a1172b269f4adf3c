/*
 * Creates virtual event tags for a person from relatives' events: parents' deaths, spouses' or
 * partners' deaths, and children's births and deaths. The constructor builds one tag type per kind
 * from the virtual-witnesses strings, each with a single witness role. AddVirtualTags appends one
 * TagSetTag per qualifying relative event to the caller's list, guarded by the Add flags the
 * caller sets beforehand. Each virtual event copies the relative's date, sort date and place, with
 * the subject as witness and the relative as principal. Events the subject already takes part in
 * are skipped.
 */
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using System.Collections.Generic;

namespace GedSite
{
    internal class VirtualTags
    {
        private const string kRolePrincipal = "Principal";

        /// <summary>
        /// One tag type per kind of virtual event, built once and reused for every subject.
        /// </summary>
        private readonly GenTagType _birthOfChild;
        private readonly GenTagType _deathOfChild;
        private readonly GenTagType _deathOfParent;
        private readonly GenTagType _deathOfPartner;
        private readonly GenTagType _deathOfSpouse;

        private readonly OutputContext _outputContext;
        private readonly FamilyParticipants _familyParticipants;
        private readonly string _witnessRole;

        public VirtualTags(OutputContext outputContext)
        {
            this._outputContext = outputContext;
            this._familyParticipants = new FamilyParticipants(outputContext);

            PropertiesContext propertiesContext = outputContext.PropertiesContext;
            _witnessRole = propertiesContext.GetStringsValue("strings-virtual-witnesses.witness-role");

            _birthOfChild = GetTagType(propertiesContext, "child-birth");
            _deathOfChild = GetTagType(propertiesContext, "child-death");
            _deathOfParent = GetTagType(propertiesContext, "parent-death");
            _deathOfPartner = GetTagType(propertiesContext, "partner-death");
            _deathOfSpouse = GetTagType(propertiesContext, "spouse-death");
        }

        public bool AddParentDeath { get; internal set; }
        public string ParentDeathTemplate { get; internal set; }
        public bool AddSpouseDeath { get; internal set; }
        public string SpouseDeathTemplate { get; internal set; }
        public bool AddPartnerDeath { get; internal set; }
        public string PartnerDeathTemplate { get; internal set; }
        public bool AddChildDeath { get; internal set; }
        public string ChildDeathTemplate { get; internal set; }
        public bool AddChildBirth { get; internal set; }
        public string ChildBirthTemplate { get; internal set; }

        private GenTagType GetTagType(PropertiesContext propertiesContext, string prefix)
        {
            // The type name is "virtual" plus the label without spaces. For example, "Child Birth"
            // gives "virtualChildBirth". The label itself is kept for display.
            string name = propertiesContext.GetStringsValue("strings-virtual-witnesses", prefix + "-label");
            GenTagType tagType = new GenTagType("virtual" + name.Replace(" ", ""), TagGroup.NamedLifeEvent, name);
            RoleTemplate template = new RoleTemplate(propertiesContext.GetStringsValue("strings-virtual-witnesses", prefix));
            // The witness role uses the same template for all, female and male subjects, so the
            // wording does not vary by sex.
            tagType.AddRole(new Role(_witnessRole, _witnessRole)
            {
                AllTemplate = template,
                FemaleTemplate = template,
                MaleTemplate = template,
            });
            return tagType;
        }

        public void AddVirtualTags(List<TagSetTag> tags, Person subject)
        {
            List<Family> familiesWhereParent = subject.GetFamiliesWhereParent();

            Participants children = _familyParticipants.GetChildren(familiesWhereParent, ChildrenFilter);

            // A year of 0 means unknown. A missing end is set to 80 years after birth, and a
            // missing start to 80 years before death. For example, born 1850 with no death gives
            // 1850 to 1930. With neither year known, both stay 0 and child deaths are skipped.
            int birthYear = GetYear(subject.Birth);
            int deathYear = GetYear(subject.Death);
            if ((birthYear > 0) && (deathYear == 0))
            {
                deathYear = birthYear + 80;
            }
            if ((deathYear > 0) && (birthYear == 0))
            {
                birthYear = deathYear - 80;
            }

            if (AddParentDeath)
            {
                AddParentDeathTags(tags, subject);
            }

            // A single pass covers both spouses and partners. Each family's marriage decides which
            // kind of tag is produced.
            if (AddSpouseDeath || AddPartnerDeath)
            {
                AddPartnerDeathTags(tags, subject, familiesWhereParent);
            }

            if (AddChildBirth)
            {
                AddChildBirthTags(tags, subject, children);
            }

            if (((birthYear > 0) && (deathYear > 0)) && AddChildDeath)
            {
                AddChildDeathTags(tags, subject, children, birthYear, deathYear);
            }
        }

        private void AddChildBirthTags(List<TagSetTag> tags, Person subject, Participants children)
        {
            for (int i = 0; i < children.Count; i++)
            {
                Participant child = children[i];
                TagEvent birth = child.Person.Birth;
                // A child's birth needs a known year but no lifespan window, unlike a child's
                // death.
                if (((birth != null) && (birth.Date.Year > 0))
                    && (birth.Participants.Get(subject) == null))
                {
                    tags.Add(new TagSetTag(GetEvent(_birthOfChild, birth, subject, child.Person)));
                }
            }
        }

        private bool ChildrenFilter(Participant participant)
        {
            return _familyParticipants.GetPrimaryChildrenFilter(participant);
        }

        private void AddChildDeathTags(
          List<TagSetTag> tags,
          Person subject,
          Participants children,
          int startYear,
          int endYear)
        {
            for (int i = 0; i < children.Count; i++)
            {
                Participant child = children[i];
                TagEvent death = child.Person.Death;
                // The window bounds are inclusive. A child with no death event gets year 0 and is
                // skipped.
                int year = (death != null) ? death.Date.Year : 0;
                if (((year > 0) && (year >= startYear)) && ((year <= endYear)
                    && (death.Participants.Get(subject) == null)))
                {
                    tags.Add(new TagSetTag(GetEvent(_deathOfChild, death, subject, child.Person)));
                }
            }
        }

        private void AddParentDeathTags(List<TagSetTag> tags, Person subject)
        {
            // The father is handled before the mother, so his tag is appended first.
            if (subject.Father != null)
            {
                AddParentDeathTag(tags, subject, subject.Father);
            }

            if (subject.Mother != null)
            {
                AddParentDeathTag(tags, subject, subject.Mother);
            }
        }

        private void AddParentDeathTag(List<TagSetTag> tags, Person subject, Person parent)
        {
            TagEvent death = parent.Death;
            if ((death != null) && (death.Date.Year > 0))
            {
                if (death.Participants.Get(subject) != null)
                {
                    return;
                }
                tags.Add(new TagSetTag(GetEvent(_deathOfParent, death, subject, parent)));
            }
        }

        private TagEvent GetEvent(GenTagType tagType, TagEvent tagEvent, Person subject, Person principal)
        {
            // The subject joins as a non-primary reference in the witness role, and the relative
            // is the primary "Principal". This lets the witness template describe the event from
            // the subject's side.
            Participants participants = new Participants
            {
                new Participant(subject, ParticipantCode.OtherReference, false, _witnessRole),
                new Participant(principal, ParticipantCode.Primary, true, kRolePrincipal)
            };
            return new TagEvent(tagType)
            {
                Participants = participants,
                Date = tagEvent.Date,
                SortDate = tagEvent.SortDate,
                Place = tagEvent.Place,
            };
        }

        private void AddPartnerDeathTags(List<TagSetTag> tags, Person subject, List<Family> families)
        {
            for (int i = 0; i < families.Count; i++)
            {
                Family family = families[i];
                if (family.Participants.IsParent(subject))
                {
                    Participant spouse = family.Participants.GetSpouseOf(subject);
                    // The spouse must exist, have a death event that the subject is not already
                    // in, and be shown by the person filter in its census area.
                    if (spouse != null
                        && spouse.Person.Death != null
                        && spouse.Person.Death.Participants.Get(subject) == null
                        && _outputContext.PersonFilter.ShowPersonByArea(spouse.Person, PersonFilterArea.Census))
                    {
                        // A family without a marriage event produces a partner death tag, and one
                        // with a marriage produces a spouse death tag, each only if its flag is
                        // set.
                        if (family.Marriage == null)
                        {
                            if (AddPartnerDeath)
                            {
                                tags.Add(new TagSetTag(GetEvent(_deathOfPartner, spouse.Person.Death, subject, spouse.Person)));
                            }
                        }
                        else if (AddSpouseDeath)
                        {
                            TagEvent tagEvent = GetEvent(_deathOfSpouse, spouse.Person.Death, subject, spouse.Person);
                            if (IsFormerSpouse(subject, spouse.Person))
                            {
                                // The "Former" memo flag is set to "T" when the last marriage-type
                                // event found with this spouse is a license.
                                tagEvent.Memo["Former"] = "T";
                            }
                            tags.Add(new TagSetTag(tagEvent));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans the subject's marriage and marriage-license events that have at least two
        /// participants. The last one whose other principal is this spouse decides the result,
        /// which is true only when that event is a license. For example, a marriage followed by a
        /// license gives true, and a license followed by a marriage gives false.
        /// </summary>
        private static bool IsFormerSpouse(Person subject, Person spouse)
        {
            TagGroup result = TagGroup.None;
            for (int i = 0; i < subject.Tags.Count; i++)
            {
                if (subject.Tags[i] is TagEvent tagEvent && (tagEvent.Participants.Count >= 2))
                {
                    if ((tagEvent.TagType.Group == TagGroup.MarriageEvent) || (tagEvent.TagType.Group == TagGroup.MarriageLicense))
                    {
                        Participant otherParent = tagEvent.Participants.GetOtherPrincipal(subject);
                        if (otherParent != null && otherParent.Person == spouse)
                        {
                            result = tagEvent.TagType.Group;
                        }
                    }
                }
            }
            return result == TagGroup.MarriageLicense;
        }

        /// <summary>
        /// A missing event gives year 0, the same value that AddVirtualTags treats as unknown.
        /// </summary>
        private static int GetYear(TagEvent tag)
        {
            if (tag == null)
            {
                return 0;
            }
            return tag.Date.Year;
        }
    }
}
