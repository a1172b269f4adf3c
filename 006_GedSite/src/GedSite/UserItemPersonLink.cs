/*
 * Adds a list entry naming a person, linked to that person's page when a link can be resolved. The
 * title is written into the HtmlBuilder and then scraped back out as text. That text goes to the
 * page's current list builder together with a description. Optionally, a reference from the person
 * to this page is recorded.
 */
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using System.Xml;

namespace GedSite
{
	public sealed class UserItemPersonLink : UserItem
	{
		public UserItemPersonLink(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
			: base(oc, pc, element, id)
		{
			ListItem = true;
		}


		public override void EmitContent(Page? page, HtmlBuilder html)
		{
			// Store the title in a buffer as it could be the text of a link or plain text.
			int personId = _pc.File.GetValueInt(_valueElement, "item.id", false);
			var hRef = _oc.PersonLink.GetHRef(_oc.CurrentPersonPage, personId);
			// The scraper captures whatever is appended from this point, so the title with any
			// surrounding anchor comes back as one string for the list entry.
			var scraper = new StringBuilderScraper(html.StringBuilder);

			if (!hRef.IsNullOrEmpty())
			{
				html.TagOpen("a", HtmlUtility.GetHRefAttribute(hRef));
			}

			html.Append(GetTitle());

			if (!hRef.IsNullOrEmpty())
			{
				html.TagClose();
			}

			string text = scraper.Scrape();
			string description = _pc.File.GetValueString(_valueElement, "item.description");
			// This call depends on a list builder having already been set on the page.
			html.ListBuilder.Add(text, description);

			if (_pc.File.GetValueBoolean(_valueElement, "item.add-reference", false))
			{
				_oc.AddPersonReferenceLink(page, personId);
			}
		}


		public override string GetUrl()
		{
			var personId = _pc.File.GetValueInt(_valueElement, "item.id", false);
			return _oc?.PersonLink.GetHRef(_oc.CurrentPersonPage, personId) ?? string.Empty;
		}
	}
}
