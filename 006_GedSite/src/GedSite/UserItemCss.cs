/*
 * Builds a stylesheet link from item.url and/or an inline style block from item.text-only. Both
 * are written into the shared builder, and the scraped text is appended to page.ExtraCss.
 */
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.Xml;
using System.IO;
using System.Linq;
using System.Xml;

namespace GedSite
{
	public sealed class UserItemCss : UserItem
	{
		public UserItemCss(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
		  : base(oc, pc, element, id)
		{
		}

		public override void EmitContent(Page page, CalnoVia.Html.HtmlBuilder html)
		{
			// The scraper wraps the builder before anything is written here, so Scrape covers only
			// this item's tags.
			StringBuilderScraper scraper = new StringBuilderScraper(html.StringBuilder);
			string url = _pc.File.GetValueString(_valueElement, "item.url");
			if (!string.IsNullOrEmpty(url))
			{
				html.Tag("link", string.Empty, "rel=\"stylesheet\"", HtmlUtility.GetAttribute("href", url));
			}
			string text = _pc.File.GetValueString(_valueElement, "item.text-only");
			if (!string.IsNullOrEmpty(text))
			{
				html.TagOpen("style");
				html.Append(text);
				html.TagClose();
			}
			page.ExtraCss += scraper.Scrape();
		}
	}
}
