/*
 * A page item whose EmitContent writes nothing, so it occupies a place among the page's items
 * without producing output.
 */
using CalnoVia.Html;
using CalnoVia.Properties;
using System.Xml;

namespace GedSite
{
	public sealed class UserItemNoOperation : UserItem
	{
		public UserItemNoOperation(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
			: base(oc, pc, element, id)
		{
		}


		public override void EmitContent(Page? page, HtmlBuilder html)
		{
		}
	}
}
