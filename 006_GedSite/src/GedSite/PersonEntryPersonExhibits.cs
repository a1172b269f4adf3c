/*
 * Builds the exhibits section of a person entry. Initialize reads the optional title, the
 * primary-status filter, the float flag and the enabled silhouette items from the item's settings.
 * AddFormatData later writes the subject's exhibits into HTML. When the filter is not All and the
 * person has no matching exhibits, the first silhouette whose test accepts the person is written
 * ahead of them. The heading and exhibits records are added only when the HTML ends up non-empty,
 * so a person with nothing to show gets neither a section nor a title.
 */
using System.Collections.Generic;
using System.Xml;

using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Xml;

namespace GedSite
{
    internal class PersonEntryPersonExhibits : PersonEntry
    {
        private FormatDataHeading _titleDataRecord;
        private PrimaryStatusFilter _primary;
        private bool _floatContainer;
        private bool _hasSilhouettes;
        private List<Silhouette> _silhouettes;


        public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
        {
            base.Initialize(outputContext, valueElement, id);

            string title = _pc.File.GetValueString(valueElement, "item.title");
            if (!title.IsNullOrEmpty() && _pc.File.GetValueBoolean(valueElement, "pe-item-person-exhibits.show-title", false))
            {
                // The heading is built only when the title is non-empty and show-title is set;
                // otherwise it stays null, and AddFormatData checks for that.
                _titleDataRecord = new FormatDataHeading(title, "gs-clear-both");
            }

            string primary = _pc.File.GetValueString(valueElement, "pe-item-person-exhibits.primary");
            _primary = primary.GetPrimaryStatusFilter();

            _floatContainer = _pc.File.GetValueBoolean(valueElement, "pe-item-person-exhibits.float", false);

            // This must run after _primary is assigned, because InitializeSilhouettes returns
            // false at once when the filter is All.
            _hasSilhouettes = InitializeSilhouettes(valueElement);
        }

        public override void AddFormatData(PersonEntrySubject subject)
        {
            HtmlBuilder html = new HtmlBuilder();
            html.IsXHtml = _oc.IsXHtml;

            // A silhouette stands in only when none of the person's exhibits pass the filter; the
            // count query is skipped entirely when no silhouettes are configured.
            if (_hasSilhouettes && _primary != PrimaryStatusFilter.All && _oc.ExhibitsHandler.GetCountOfFilteredExhibitsForPerson(subject.Person, _primary) == 0)
            {
                AddSilhouette(subject, html);
            }

            _oc.ExhibitsHandler.AddPersonExhibits(html, subject.Person, _primary);
            // Length is checked after both the silhouette and the exhibits are appended, so a
            // silhouette on its own still produces a section.
            if (html.Length > 0)
            {
                if (_titleDataRecord != null)
                {
                    subject.DataRecords.Add(_titleDataRecord);
                }
                subject.DataRecords.Add(new FormatDataExhibits(FormatDataExhibitsSection.Person, html.ToString(), _primary, _floatContainer));
            }
        }

        /// <summary>
        /// Silhouettes are tried in settings order and the first match wins; if none accepts the
        /// person, the HTML is left unchanged.
        /// </summary>
        private void AddSilhouette(PersonEntrySubject subject, HtmlBuilder html)
        {
            for (int i = 0; i < _silhouettes.Count; i++)
            {
                Silhouette silhouette = _silhouettes[i];
                if (silhouette.EvaluatePerson(subject.Person))
                {
                    html.Append(silhouette.ImageTag);
                    return;
                }
            }
        }

        /// <summary>
        /// The list is allocated before either early return, so _silhouettes is never null after
        /// Initialize; the result is true only when at least one enabled item exists.
        /// </summary>
        private bool InitializeSilhouettes(XmlElement valueElement)
        {
            _silhouettes = new List<Silhouette>();

            if (_primary == PrimaryStatusFilter.All)
            {
                return false;
            }

            XmlElement silhouetteItems = _pc.File.GetValueElement(valueElement, "pe-item-silhouettes");
            if (silhouetteItems == null)
            {
                return false;
            }

            XmlNodeList itemList = silhouetteItems.GetNodeList(PropertyFile.GetSelectKey("pe-item-silhouette"));
            foreach (XmlElement itemElement in itemList)
            {
                // A missing enabled value defaults to false, so such an item is treated as
                // disabled.
                if (_pc.File.GetValueBoolean(itemElement, "item.enabled", false))
                {
                    Silhouette silhouette = new Silhouette(_pc, itemElement);
                    _silhouettes.Add(silhouette);
                }
            }
            return _silhouettes.Count > 0;
        }
    }
}
