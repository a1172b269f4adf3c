/*
 * Builds an optional list of links for a person entry. Initialize keeps only the enabled link
 * definitions under pe-item-links-list. AddFormatData asks each of them, in order, for a link for
 * the person. One list record is added when at least one link applies, with the singular label for
 * exactly one link and the plural label otherwise.
 */
using System.Collections.Generic;
using System.Xml;

using CalnoVia.Xml;

using GedSite.PersonEntries;

namespace GedSite
{
    internal sealed class PersonEntryLinks : PersonEntry
    {
        private string _labelSingular;
        private string _labelPlural;
        private List<ItemConditionalLink> _links;
        private FormatDataListType _listType;
        private bool _openNewContainer;

        public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
        {
            base.Initialize(outputContext, valueElement, id);

            InitializeLabels(valueElement, out _labelSingular, out _labelPlural);
            this._links = this.InitializeLinks(valueElement);
            this._listType = FormatDataList.GetListType(this._pc, valueElement);
            this._openNewContainer = GetOpenNewContainer(this._pc, valueElement);
        }

        private List<ItemConditionalLink> InitializeLinks(XmlElement valueElement)
        {
            List<ItemConditionalLink> items = new List<ItemConditionalLink>();

            // Finds the child element whose k attribute is "pe-item-links-list". Each of its p
            // elements defines one link.
            XmlElement elementXmlLinks = valueElement.SelectSingleElement(string.Format("p[@k='{0}']", "pe-item-links-list"));
            foreach (XmlElement linkElement in elementXmlLinks.GetNodeList("p"))
            {
                // Disabled links are dropped here and are never checked for any person.
                if (this._pc.File.GetValueBoolean(linkElement, "item.enabled", false))
                {
                    items.Add(new ItemConditionalLink(this._oc, this._pc, linkElement));
                }
            }
            return items;
        }

        public override void AddFormatData(PersonEntrySubject subject)
        {
            var items = new List<string>();
            for (int i = 0; i < this._links.Count; i++)
            {
                // Links that do not apply to this person are left out. The rest keep their
                // configured order.
                if (this._links[i].TryGetLink(subject.Person, out string link))
                {
                    items.Add(link);
                }
            }
            if (items.Count > 0)
            {
                // Example: two matching links give the plural label. No matching links means no
                // record at all.
                subject.DataRecords.Add(new FormatDataList(items.Count == 1 ? this._labelSingular : this._labelPlural, items, this._listType, "pe-item-links", this._openNewContainer));
            }
        }
    }
}
