/*
 * Adds a summary record whose gender, ID, living-status and lifespan flags come from the item's
 * settings.
 */
using System.Xml;

using CalnoVia.Genealogy;

namespace GedSite
{
    internal sealed class PersonEntrySummary : PersonEntry
    {
        private bool showGender;
        private bool showID;
        private bool showLifespan;
        private bool showLiving;

        public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
        {
            base.Initialize(outputContext, valueElement, id);

            // A flag is on only when the stored string is exactly "1"; any other value, including
            // a missing one, turns it off.
            showGender = _pc.File.GetValueString(valueElement, "pe-item-summary.gender") == "1";
            showID = _pc.File.GetValueString(valueElement, "pe-item-summary.id") == "1";
            showLiving = _pc.File.GetValueString(valueElement, "pe-item-summary.living") == "1";
            showLifespan = _pc.File.GetValueString(valueElement, "pe-item-summary.lifespan") == "1";
        }

        public override void AddFormatData(PersonEntrySubject subject)
        {
            // Lifespan is shown only if it is enabled and the person filter allows this person in
            // the collated-names area.
            bool showRange = showLifespan && _oc.PersonFilter.ShowPersonByArea(subject.Person, PersonFilterArea.CollatedNames);
            FormatDataSummary data = new FormatDataSummary(showGender, showID, showLiving, showRange);

            // The record is omitted when all four flags are off, so an entry with nothing to show
            // adds nothing.
            if (data.ShowGender || data.ShowLifespan || data.ShowID || data.ShowLiving)
            {
                subject.DataRecords.Add(data);
            }
        }
    }
}
