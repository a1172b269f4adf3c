/*
 * Renders a heading item: an optional clearing div, an anchor, a heading element, and the
 * item.text body. As an anchor source, it registers the explicit anchor name and any [anchor:name]
 * codes found in item.text against the parent page's HREF.
 */
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.Xml;
using System;
using System.Xml;

namespace GedSite
{
	public sealed class UserItemHeading : UserItem, IAnchorSource
	{
		public UserItemHeading(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
		  : base(oc, pc, element, id)
		{
		}
		#region IAnchorSource Members
		public void AddAnchors(AnchorManager anchors, string parentHRef)
		{
			string anchorName = _pc.File.GetValueString(_valueElement, "item.anchor-name");
			if (!anchorName.IsNullOrEmpty())
			{
				anchors.Add(anchorName, parentHRef);
			}
			string text = _pc.File.GetValueString(_valueElement, "item.text");
			AddAnchorsFromText(anchors, parentHRef, text);
		}
		#endregion

		public override void EmitContent(Page page, HtmlBuilder html)
		{
			string clear = _pc.File.GetValueString(_valueElement, "item.clear");
			// A value of "none" skips the wrapper. Any other value, such as "both", yields a div
			// with style "clear:both". The same test below closes the div, so the two checks must
			// stay matched.
			if (!clear.Equals("none"))
			{
				html.TagOpen("div", HtmlUtility.GetAttribute("style", "clear:" + clear));
			}
			string anchorHtml = "";
			string anchorName = _pc.File.GetValueString(_valueElement, "item.anchor-name");
			if (!anchorName.IsNullOrEmpty())
			{
				anchorHtml = _oc.Anchors.GetAnchorHtml(anchorName);
			}
			// Only items whose k is "item-heading" get a heading element, with the anchor placed
			// in front of the title. Other items emit just the anchor, followed by the text.
			if (_valueElement.GetAttributeValue("k", "").Equals("item-heading"))
			{
				string headingLevel = _pc.File.GetValueString(_valueElement, "item.heading-level");
				string title = GetTitle();
				if (!anchorHtml.IsNullOrEmpty())
				{
					title = anchorHtml + title;
				}
				// The heading-level value is used directly as the tag name, for example "h2".
				html.TagOpenStart(headingLevel);
				if (_oc.PropertiesContext.File.GetValueBoolean(_valueElement, "item.page-break", false))
					html.AttributeClass("gs-page-break");
				html.TagOpenEnd()
					.Append(title)
					.TagClose();
			}
			else if (!anchorHtml.IsNullOrEmpty())
			{
				html.Append(anchorHtml);
			}
			AppendTextProperty(html, "item.text");
			if (!clear.Equals("none"))
			{
				html.TagClose();
			}
		}
	}
}
