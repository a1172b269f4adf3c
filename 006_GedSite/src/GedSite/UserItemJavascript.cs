/*
 * Adds a script reference from item.url and/or an inline script from item.text-only. Both are
 * written into the shared builder, and the scraped text goes either to the page's head scripts or
 * to its general script text.
 */
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using System.Xml;

namespace GedSite
{
    public sealed class UserItemJavascript : UserItem
    {
        public UserItemJavascript(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
          : base(oc, pc, element, id)
        {
        }
        
        public override void EmitContent(Page page, HtmlBuilder html)
        {
			StringBuilderScraper scraper = new StringBuilderScraper(html.StringBuilder);
            string url = _pc.File.GetValueString(_valueElement, "item.url");
            if (!string.IsNullOrEmpty(url))
            {
                html.Tag("script", string.Empty, HtmlUtility.GetAttribute("src", url));
            }
            string text = _pc.File.GetValueString(_valueElement, "item.text-only");
            if (!string.IsNullOrEmpty(text))
            {
                html.TagOpen("script");
                html.Append(text);
                html.TagClose();
            }
            string location = _pc.File.GetValueString(_valueElement, "item.script-location");
            // Only the exact, case-sensitive value "head" goes to the head. Any other value,
            // including empty, goes to ExtraJavaScript.
            if (location == "head")
            {
                page.ExtraHeadJavascript += scraper.Scrape();
            } else
            {
                page.ExtraJavaScript += scraper.Scrape();
            }
        }
    }
}
