/*
 * Builds, from one configured name-icon item, an HTML fragment that goes before or after a
 * person's name. The constructor reads the title, description, criteria filter, name contexts,
 * position, tool tip and link. It then renders the image HTML once and keeps it. Callers check
 * HasContext and SelectedPerson for a given place and person, and only then call AddIcon, which
 * joins the stored fragment to the name.
 */
using System.IO;
using System.Xml;
using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Criteria;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Xml;


namespace GedSite
{
	internal sealed class NameIcon
	{
		public NameIcon(PropertiesContext propertiesContext, XmlElement element)
		{
			Title = propertiesContext.File.GetValueString(element, "item.title");
			Description = propertiesContext.File.GetValueString(element, "item.description-html");
			XmlElement criteriaTreeElement = element.SelectSingleElement("p[@k='criteria-tree']");
			_filter = CriteriaTree.GetFilter(propertiesContext, criteriaTreeElement);
			_context = GetContext(propertiesContext, element);
			_position = GetPosition(propertiesContext, element);
			_toolTip = propertiesContext.File.GetValueString(element, "item-name-icon.tool-tip");
			_href = propertiesContext.File.GetValueString(element, "item.url");
			// GetImageHtml reads _position, _toolTip and _href, so those three must be assigned
			// before this call. Calling it earlier would pick the wrong CSS class and drop the
			// tool tip and link.
			_iconHtml = GetImageHtml(propertiesContext, element);
		}


		public string	Description	{ get; private set; }
		/// <summary>
		/// Holds the bare img tag with no link around it. It stays unset when no image is
		/// configured or no relative URL can be made.
		/// </summary>
		public string	ImageTag	{ get; private set; }
		public string	Title		{ get; private set; }


		/// <summary>
		/// True when any flag in the given context is also set for this icon. Passing None always
		/// yields false.
		/// </summary>
		public bool HasContext(NameIconContext context)
		{
			return (_context & context) != NameIconContext.None;
		}
		

		public bool HasContext()
		{
			return _context != NameIconContext.None;
		}


		public bool SelectedPerson(Person person)
		{
			return _filter.Evaluate(person);
		}
		

		public string AddIcon(string name)
		{
			// With no image configured, _iconHtml is empty, so the name comes back unchanged in
			// either branch.
			if (_position == NameIconPosition.BeforeName)
			{
				return _iconHtml + name;
			}
			return name + _iconHtml;
		}


		private static NameIconContext GetContext(PropertiesContext propertiesContext, XmlElement element)
		{
			// Each boolean setting adds one flag. For example, loc-subject-name and loc-index-name
			// both true give SubjectName | IndexName, and all false leave None.
			NameIconContext context = NameIconContext.None;
			context |= AddContext(propertiesContext, element, "item-name-icon.loc-subject-name", NameIconContext.SubjectName);
			context |= AddContext(propertiesContext, element, "item-name-icon.loc-parent-name", NameIconContext.ParentName);
			context |= AddContext(propertiesContext, element, "item-name-icon.loc-child-name", NameIconContext.ChildName);
			context |= AddContext(propertiesContext, element, "item-name-icon.loc-index-name", NameIconContext.IndexName);
			return context;
		}


		private static NameIconContext AddContext
		(
			PropertiesContext	propertiesContext,
			XmlElement			element,
			string				key,
			NameIconContext		keyFlagValue)
		{
			return (propertiesContext.File.GetValueBoolean(element, key, false))
				? keyFlagValue
				: NameIconContext.None;
		}


		private static NameIconPosition GetPosition(PropertiesContext propertiesContext, XmlElement element)
		{
			string value = propertiesContext.File.GetValueString(element, "item-name-icon.position");
			// Only the exact value before-name puts the icon first. Any other or missing value
			// places it after the name.
			return (value == "before-name")
				? NameIconPosition.BeforeName
				: NameIconPosition.AfterName;
		}


		private string GetImageHtml(PropertiesContext propertiesContext, XmlElement element)
		{
			string imageName = propertiesContext.File.GetValueString(element, "item-name-icon.image");
			if (string.IsNullOrEmpty(imageName))
			{
				return string.Empty;
			}

			string absolutePath = Path.Combine(propertiesContext.Paths.InputFolder(), imageName);
			string relativePath = propertiesContext.Paths.RelativeUrl(absolutePath);
			// When RelativeUrl yields nothing, no icon is produced at all rather than an img tag
			// with an empty src.
			if (string.IsNullOrEmpty(relativePath))
			{
				return string.Empty;
			}

			string cssClass = (_position == NameIconPosition.BeforeName) ? "gs-name-icon-before" : "gs-name-icon-after";
			string attributes = string.Empty;
			if (!string.IsNullOrEmpty(_toolTip))
			{
				attributes = HtmlUtility.GetAttribute(" title", _toolTip);
			}
			ImageTag = string.Format("<img class=\"{0}\" alt=\"\" src=\"{1}\"{2}>", cssClass, relativePath, attributes);
			// With a link set, the returned fragment wraps ImageTag in an anchor, while ImageTag
			// itself keeps only the img.
			if (string.IsNullOrEmpty(_href))
			{
				return ImageTag;
			}
			return string.Format("<a href=\"{0}\">{1}</a>", _href, ImageTag);
		}


		private readonly NameIconContext _context;
		private readonly CriteriaTerm _filter;
		private readonly string _href;
		private readonly string _iconHtml;
		private readonly NameIconPosition _position;
		private readonly string _toolTip;
	}
}
