/*
 * Installs the list builder that later list-style items on the page add their entries to.
 * EmitContent reads the list type, clear class and CSS class from configuration and sets a
 * matching HtmlListBuilder on the HtmlBuilder; it writes no markup itself. The static overloads
 * let other code install a list builder directly.
 */
using CalnoVia.Html;
using CalnoVia.Properties;
using System.Xml;

namespace GedSite
{
	public sealed class UserItemListType : UserItem
	{
		public UserItemListType(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
			: base(oc, pc, element, id)
		{
		}


		public override void EmitContent(Page? page, HtmlBuilder html)
		{
			var listType = _pc.File.GetValueString(_valueElement, "item.list-type");
			var clearClass = GetClearClass("item.clear");
			var userClass = _pc.File.GetValueString(_valueElement, "item.css-class");
			SetListBuilder(html, listType, clearClass, userClass);
		}


		/// <summary>
		/// Sets the <see cref="HtmlBuilder.ListBuilder"/> object.
		/// </summary>
		/// <param name="listType">One of: ul, ol, dl or div.</param>
		public static void SetListBuilder(HtmlBuilder html, string listType)
		{
			SetListBuilder(html, listType, string.Empty, string.Empty);
		}


		/// <summary>
		/// Sets the <see cref="HtmlBuilder.ListBuilder"/> object.
		/// </summary>
		/// <param name="listType">One of: ul, ol, dl or div.</param>
		public static void SetListBuilder(HtmlBuilder html, string listType, string clearClass, string userClass)
		{
			// If the current builder already uses the same list element and no extra classes are
			// requested, it is kept, so consecutive items continue one list.
			if (html.ListBuilder != null && html.ListBuilder.ListElement == listType && string.IsNullOrEmpty(clearClass) && string.IsNullOrEmpty(userClass))
			{
				return;
			}

			HtmlListBuilder listBuilder;

			switch (listType)
			{
				case "ul":
					listBuilder = new HtmlListBuilder(html, "ul", "li")
					{
						ListAttributes = HtmlUtility.GetClassAttribute("gs-pg-ul", clearClass, userClass),
						ItemAttributes = HtmlUtility.GetClassAttribute("gs-pg-li"),
					};
					break;

				case "ol":
					// Ordered lists reuse the ul and li class names.
					listBuilder = new HtmlListBuilder(html, "ol", "li")
					{
						ListAttributes = HtmlUtility.GetClassAttribute("gs-pg-ul", clearClass, userClass),
						ItemAttributes = HtmlUtility.GetClassAttribute("gs-pg-li"),
					};
					break;

				case "dl":
					// Definition lists add a description element with its own class.
					listBuilder = new HtmlListBuilder(html, "dl", "dt", "dd")
					{
						ListAttributes = HtmlUtility.GetClassAttribute("gs-pg-dl", clearClass, userClass),
						ItemAttributes = HtmlUtility.GetClassAttribute("gs-pg-dt"),
						DescriptionAttributes = HtmlUtility.GetClassAttribute("gs-pg-dd"),
					};
					break;

				case "div":
					// The div form has no wrapping list element, so the clear and user classes go
					// on each item div instead.
					listBuilder = new HtmlListBuilder(html, string.Empty, "div")
					{
						ItemAttributes = HtmlUtility.GetClassAttribute("gs-pg-li", clearClass, userClass),
					};
					break;

				default:
					// Any other value, including an empty one, throws.
					throw new ArgumentException($"Invalid list-type value '{listType}'");
			}

			html.ListBuilder = listBuilder;
		}
	}
}
