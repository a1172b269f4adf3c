/*
 * Writes a heading and then a table of contents for the heading items that sit beside this item in
 * the configuration. Each enabled sibling heading with an anchor name becomes a list entry linked
 * through the context's anchors. Unless the clear setting is "none", everything is wrapped in a
 * div with a clear style.
 */
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Xml;
using System.Xml;

namespace GedSite
{
	public sealed class UserItemPageToC : UserItem
	{
		public UserItemPageToC(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
			: base(oc, pc, element, id)
		{
		}


		public override void EmitContent(Page? page, HtmlBuilder html)
		{
			string clear = _pc.File.GetValueString(_valueElement, "item.clear");

			// For example, clear "both" opens <div style="clear:both">, which the matching check
			// at the end closes.
			if (!clear.Equals("none"))
			{
				html.TagOpenStart("div")
					.AttributeStart("style", "clear:")
					.Append(clear)
					.AttributeEnd()
					.TagOpenEnd();
			}

			// Page Heading
			var headingLevel = _pc.File.GetValueString(_valueElement, "item.heading-level");
			string title = _pc.File.GetValueString(_valueElement, "item.title");
			// The heading level is used as the tag name as it stands, for example "h2".
			html.TagOpenStart(headingLevel);

			if (_oc.PropertiesContext.File.GetValueBoolean(_valueElement, "item.page-break", false))
			{
				html.AttributeClass("gs-page-break");
			}

			html.TagOpenEnd()
				.Append(title)
				.TagClose();

			AppendTableOfContents(html);

			if (!clear.Equals("none"))
			{
				html.TagClose();
			}
		}


		private void AppendTableOfContents(HtmlBuilder html)
		{
			// The "../" step selects heading items under the same parent as this item.
			var headingItems = _valueElement.GetNodeList("../p[@k='item-heading']");

			if (headingItems.Count == 0)
			{
				return;
			}

			html.TagOpenStart("ul")
				.AttributeClass("gs-toc")
				.TagOpenEnd();

			foreach (XmlElement headingItem in headingItems)
			{
				if (!_pc.File.GetValueBoolean(headingItem, "item.enabled", false))
				{
					continue;
				}

				var anchorName = _pc.File.GetValueString(headingItem, "item.anchor-name");

				if (anchorName.IsNullOrEmpty())
				{
					continue;
				}

				var headingLevel = _pc.File.GetValueString(headingItem, "item.heading-level");
				// The entry class is "gs-toc-" plus the heading level, for example gs-toc-h3.
				html.TagOpenStart("li")
					.AttributeStart("class", "gs-toc-")
					.Append(headingLevel)
					.AttributeEnd()
					.TagOpenEnd();

				var hRef = _oc.Anchors.GetHRef(anchorName);
				var title = _pc.File.GetValueString(headingItem, "item.title");
				html.TagOpenStart("a");

				// When the anchor name has no resolved href, the entry is still written as an a
				// element without a link.
				if (!hRef.IsNullOrEmpty())
				{
					html.Attribute("href", hRef);
				}

				html.TagOpenEnd()
					.Append(title)
					.TagClose();

				html.TagClose();
			}

			html.TagClose();
		}
	}
}
