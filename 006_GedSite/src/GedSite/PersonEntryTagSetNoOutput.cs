/*
 * Provides a tag-set person entry whose row, heading and container hooks are all empty overrides,
 * so it writes no tag markup. After base initialization it only restyles the title record,
 * replacing it with a heading that carries the configured clear class.
 */
using CalnoVia.Genealogy;
using CalnoVia.Html;
using System.Text;
using System.Xml;

namespace GedSite
{
    internal class PersonEntryTagSetNoOutput : PersonEntryTagSet
    {
        public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
        {
            base.Initialize(outputContext, valueElement, id);

            string classString = GetClearClass("item.clear");
            // The title is replaced only when the base already created one. An entry without a
            // title stays without one, even when a clear class is set.
            if (!string.IsNullOrEmpty(classString) && (titleDataReccord != null))
            {
                titleDataReccord = new FormatDataHeading(Title, classString);
            }
        }

        protected override void ProcessTableHeadingTag(PersonEntrySubject subject, TagSetTag tag, HtmlBuilder html, StringBuilder sb)
        {
            // NOP
        }

        protected override void ProcessTag(PersonEntrySubject subject, TagSetTag tag, HtmlBuilder html, StringBuilder sb, bool isContinued)
        {
            // NOP
        }

        protected override void OpenContainer(HtmlBuilder html)
        {
            // NOP
        }

        protected override void CloseContainer(HtmlBuilder html, PersonEntrySubject subject)
        {
            // NOP
        }
    }
}
