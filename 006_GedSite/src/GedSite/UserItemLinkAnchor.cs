/*
 * A list link to a registered anchor. GetUrl resolves the anchor name through the anchor manager,
 * so the href is the page HREF, '#', the prefix and the lowercased name. Unlike EmitLink, no
 * accesskey is written.
 */
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using System.Xml;

namespace GedSite
{
	public sealed class UserItemLinkAnchor : UserItem
	{
		public UserItemLinkAnchor(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
			: base(oc, pc, element, id)
		{
			ListItem = true;
		}
		public override void EmitContent(Page page, HtmlBuilder html)
		{
			StringBuilderScraper htmlString = new StringBuilderScraper(html.StringBuilder);
			html
				.TagOpenStart("a")
				.AttributeHRef(GetUrl())
				.TagOpenEnd()
				.Append(GetTitle())
				.TagClose();
			string htmlLink = htmlString.Scrape();
			string description = _pc.File.GetValueString(_valueElement, "item.description");
			html.ListBuilder.Add(htmlLink, description);
		}
		/// <summary>Gets the value resolved from 'item.url', i.e., to an HREF from which to link.</summary>
		public override string GetUrl()
		{
			string anchorName = _pc.File.GetValueString(_valueElement, "item.anchor-name");
			// An unknown anchor name is logged and yields an empty string, so the link ends up
			// with an empty href.
			return _oc.Anchors.GetHRef(anchorName);
		}
	}
}
