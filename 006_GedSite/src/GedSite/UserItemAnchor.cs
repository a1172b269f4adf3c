/*
 * A user item for a bare named anchor. It registers its name against the parent page's HREF and
 * emits an empty anchor whose id is the prefix plus the lowercased name.
 */
using CalnoVia.Properties;
using CalnoVia.Utility;
using System.Xml;

namespace GedSite
{
	public sealed class UserItemAnchor : UserItem, IAnchorSource
	{
		public UserItemAnchor(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
		  : base(oc, pc, element, id)
		{
		}
		public override void EmitContent(Page page, CalnoVia.Html.HtmlBuilder html)
		{
			html.Append(_oc.Anchors.GetAnchorHtml(Name));
		}

		public void AddAnchors(AnchorManager anchors, string parentHRef)
		{
			anchors.Add(Name, parentHRef);
		}

		public string Name {
			get { return _pc.File.GetValueString(_valueElement, "item.anchor-name"); }
		}
	}
}
