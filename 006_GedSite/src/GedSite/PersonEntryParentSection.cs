/*
 * Builds the parents part of a person entry. It gathers the parents from each family in which the
 * subject is a child, filtered by primary status and the person filter, and sorts them. It adds an
 * optional heading and one section record with the exhibits of the family holding the subject's
 * recorded father and mother. A subject with no visible parents gets no records.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using CalnoVia.Genealogy;
using CalnoVia.Html;

namespace GedSite
{
    /// <summary>
    /// Deals only with the parents of the subject.
    /// </summary>
    internal class PersonEntryParentSection : PersonEntry
    {
        private FormatDataHeading heading;
        private PersonPrefix _prefix;
        private bool showNonPrimary;

        public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
        {
            base.Initialize(outputContext, valueElement, id);
            // The title is used only when the setting is exactly "1".
            if (this._pc.File.GetValueString(valueElement, "item.show-title") == "1")
            {
                var title = this._pc.GetStringsValue("strings-person-entry.parent-section-heading");
                this.heading = new FormatDataHeading(title);
            }

            // A site-wide setting. It decides whether non-primary child links contribute parents,
            // and it is passed into each parent record.
            this.showNonPrimary = this._pc.File.GetValueBoolean("people.show-non-primary-parents", false);
            this._prefix = new PersonPrefix(outputContext, valueElement);

        }
        
        public override void AddFormatData(PersonEntrySubject subject)
        {
            Person person = subject.Person;
            // A subject the person filter hides in the child area gets no parent section.
            if (!this._oc.PersonFilter.ShowPersonByArea(person, PersonFilterArea.IsChild)) return;

            var list = new List<FormatDataPersonParent>();
            this.AddParents(person, list);
            if (list.Count > 0)
            {
                list.Sort(CompareParents);
                // The heading is added only together with a non-empty parent list.
                if (this.heading is not null) subject.DataRecords.Add(this.heading);
                subject.DataRecords.Add(new FormatDataParentSection(list, this.GetFamilyExhibits(person)));
            }
        }

        private void AddParents(Person person, List<FormatDataPersonParent> parentList)
        {
            // Uses every family in which the subject is a child. Primary child links add all
            // parents. Non-primary links are used only when showNonPrimary is set, and then a
            // parent is skipped when IsPrimaryParent reports it for that child participant.
            // Duplicates across families are not removed.
            for (int familyIndex = 0; familyIndex < person.Families.Count; familyIndex++)
            {
                var family = person.Families[familyIndex];
                var childParticipant = family.Participants.Get(person);
                if (childParticipant.IsChild)
                {
                    if (childParticipant.IsPrimary || this.showNonPrimary)
                    {
                        for (int participantIndex = 0; participantIndex < family.Participants.Count; participantIndex++)
                        {
                            var parentParticipant = family.Participants[participantIndex];
                            if (parentParticipant.IsParent)
                            {
                                if (childParticipant.IsPrimary || !childParticipant.IsPrimaryParent(parentParticipant))
                                {
                                    var label = parentParticipant.GetParentLabel(childParticipant);
                                    this.AddParent(parentList, parentParticipant.Person, childParticipant.IsPrimary, label);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void AddParent(List<FormatDataPersonParent> list, Person parent, bool primary, string label)
        {
            // Null parents and parents hidden in the parent area are skipped. The lifespan stays
            // empty unless the filter allows it.
            if (parent is not null && this._oc.PersonFilter.ShowPersonByArea(parent, PersonFilterArea.IsParent))
            {
                var formattedName = parent.Name.Format(null, CalnoVia.Utility.PartsFormatType.None);
                string lifespan = string.Empty;
                if (this._oc.PersonFilter.ShowPersonByArea(parent, PersonFilterArea.HasLifespan))
                {
                    lifespan = this._oc.DateFormats.FamilySectionLifespan.Format(parent.Birth, parent.Death);
                }

                FormatDataPersonParent parentData = new FormatDataPersonParent(parent, this._oc.PersonLink.GetLinkOrName(parent.ID, formattedName), lifespan, primary, this.showNonPrimary, label);
                if (this._prefix.ShowPrefix)
                {
                    parentData.ShowPrefix = true;
                    parentData.Prefix = this._prefix.GetPrefix(parent);
                }
                list.Add(parentData);
            }
        }

        /// <summary>
        /// Comparing y to x puts parents with IsPrimary true before the others. Gender decides
        /// next, and Name breaks any remaining tie in ascending order.
        /// </summary>
        private int CompareParents(FormatDataPersonParent x, FormatDataPersonParent y)
        {
            //Primary Parents first
            var result = y.IsPrimary.CompareTo(x.IsPrimary);
            if (result != CalnoVia.Utility.ComparisonResult.XisEqualToY) return result;

            //Mother first (Gender is 'M', 'F', or '?' with 'F' possitive)
            result = y.Gender.CompareTo(x.Gender);
            if (result != CalnoVia.Utility.ComparisonResult.XisEqualToY) return result;

            //Then Name
            return x.Name.CompareTo(y.Name);
        }

        private FormatDataExhibits GetFamilyExhibits(Person subject)
        {
            // No exhibits when the database has no family exhibits, or when either recorded parent
            // is private.
            if (!Database.HasFamilyExhibits) return null;

            //If one of the visible parents is limited then don't output exhibits
            if (subject.Father is not null && subject.Father.Limited == PersonLimited.Private) return null;
            if (subject.Mother is not null && subject.Mother.Limited == PersonLimited.Private) return null;

            var family = GetParentsFamily(subject);

            if (family is null || family.Exhibits.Count < 1) return null;

            //Get exhibits for only the subject so exhibits for only the family are output
            var htmlBuilder = new HtmlBuilder { IsXHtml = this._oc.IsXHtml };
            // Exhibits are requested for this subject only. An empty result gives null.
            this._oc.ExhibitsHandler.AddFamilyExhibits(htmlBuilder, family, subject);

            return htmlBuilder.StringBuilder.Length == 0 ? null : new FormatDataExhibits(FormatDataExhibitsSection.Family, htmlBuilder.ToString(), PrimaryStatusFilter.None, false);
        }

        /// <summary>
        /// Trys to find the family where the subject's parents are parents to the subject.  A
        /// missing parent is not checked. Because there can be more then one family with those
        /// parents all the families of the subject are checked.
        /// </summary>
        /// <returns>The family or null if not found.</returns>
        private static Family GetParentsFamily(Person subject)
        {
            // Returns the first family in which the subject is a child and each recorded parent is
            // a parent. Example: with no recorded mother, only the father must match.
            for (int i = 0; i < subject.Families.Count; i++)
            {
                Family family = subject.Families[i];
                Participants participants = family.Participants;
                if (participants.IsChild(subject))
                {
                    if ((subject.Father is null || participants.IsParent(subject.Father)) && (subject.Mother is null || participants.IsParent(subject.Mother)))
                    {
                        return family;
                    }
                }
            }
            return null;
        }
    }
}
