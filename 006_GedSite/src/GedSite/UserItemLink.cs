/*
 * A list-item link rendered through the base EmitLink, which adds the link and item.description to
 * the list builder.
 */
using CalnoVia.Html;
using CalnoVia.Properties;
using System.Xml;

namespace GedSite
{
	public sealed class UserItemLink : UserItem
	{
		public UserItemLink(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
			: base(oc, pc, element, id)
		{
			ListItem = true;
		}

		public override void EmitContent(Page page, HtmlBuilder html)
		{
			EmitLink(page, html);
		}
	}
}
