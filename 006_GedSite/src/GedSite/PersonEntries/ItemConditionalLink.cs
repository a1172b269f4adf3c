namespace GedSite.PersonEntries
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;
    using CalnoVia.Genealogy;
    using CalnoVia.Genealogy.Criteria;
    using CalnoVia.Html;
    using CalnoVia.Properties;
    using CalnoVia.Text;
    using CalnoVia.Utility;
    using CalnoVia.Xml;

    /// <summary>
    /// A container that is an item that has a link to a page containing information about a person,
    /// or a URL, conditionally based on person criteria.
    /// </summary>
    internal sealed class ItemConditionalLink
    {
        /// <summary>
        /// Filter of people that this item applies.
        /// </summary>
        private readonly TermAndOr _personFilter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemConditionalLink"/> class.
        /// </summary>
        /// <param name="oc">The output context.</param>
        /// <param name="pc">The properties context.</param>
        /// <param name="valueElement">An XmlElement.</param>
        public ItemConditionalLink(OutputContext oc, PropertiesContext pc, XmlElement valueElement)
        {
            Title = pc.File.GetValueString(valueElement, "item.title");
            if (valueElement.GetAttribute("k").Equals("pe-item-link"))
            {
                Link = InitializeLinkUrl(pc, valueElement);
            }
            else
            {
                Link = InitializeLinkPerson(oc, pc, valueElement);
            }

            _personFilter = GetPersonFilter(pc, valueElement);
        }

        /// <summary>
        /// Gets anchor HTML.
        /// </summary>
        /// <value>
        /// The anchor including URL and Name.
        /// </value>
        public string Link
        {
            get;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The display name for the item's link.
        /// </value>
        public string Title
        {
            get;
        }

        private string InitializeLinkPerson(OutputContext oc, PropertiesContext pc, XmlElement valueElement)
        {
            int id = pc.File.GetValueInt(valueElement, "item.id", false);

            string href = oc.PersonLink.GetHRef(oc.CurrentPersonPage, id);

            var builder = new HtmlBuilder(128);

            if (!href.IsNullOrEmpty())
            {
                builder.TagOpen("a", HtmlUtility.GetHRefAttribute(href));
            }

            builder.Append(Title);

            if (!href.IsNullOrEmpty())
            {
                builder.TagClose();
            }

            return builder.ToString();
        }

        private string InitializeLinkUrl(PropertiesContext pc, XmlElement valueElement)
        {
            string url = pc.File.GetValueString(valueElement, "item.url");

            var builder = new HtmlBuilder(128);

            builder.TagOpenStart("a").AttributeHRef(url.AsSpan()).TagOpenEnd().Append(Title).TagClose();

            return builder.ToString();
        }

        private static TermAndOr GetPersonFilter(PropertiesContext propertiesContext, XmlElement valueElement)
        {
            XmlElement iffElement = valueElement.SelectSingleElement("p[@k='criteria-tree']");
            if (iffElement == null)
            {
                return null;
            }

            return new TermAndOr(propertiesContext, iffElement, true) { IsAnd = true };
        }

        public bool TryGetLink(Person person, [MaybeNullWhen(false)] out string link)
        {
            if (_personFilter == null || _personFilter.Evaluate(person))
            {
                link = Link;
                return true;
            }

            link = null;
            return false;
        }
    }
}
