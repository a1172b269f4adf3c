/*
 * Writes a two-column table pairing each name icon's image with its description. Nothing is
 * written when the context reports no descriptions, and icons with an empty description get no
 * row.
 */
using CalnoVia.Html;
using CalnoVia.Properties;
using System.Xml;

namespace GedSite
{
	public sealed class UserItemNameIconsTable : UserItem
	{
		public UserItemNameIconsTable(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
			: base(oc, pc, element, id)
		{
		}


		public override void EmitContent(Page? page, HtmlBuilder html)
		{
			if (!_oc.NameIcons.HasDescriptions)
			{
				return;
			}

			html.TagOpenStart("table")
				.AttributeClass("gs-icons-table")
				.TagOpenEnd();

			foreach (var nameIcon in _oc.NameIcons)
			{
				if (string.IsNullOrEmpty(nameIcon.Description))
				{
					continue;
				}

				html.TagOpen("tr");
				html.Tag("td", nameIcon.ImageTag, HtmlUtility.GetClassAttribute("gs-name-icon"));
				html.Tag("td", nameIcon.Description);
				html.TagClose();
			}

			html.TagClose();
		}
	}
}
