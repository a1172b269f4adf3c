using System.Xml;
using CalnoVia.Properties;

namespace CalnoVia.Genealogy.Criteria;

/// <summary>The accents of a list of people: each accent-item of the accent-items-list has a number and a
/// criteria-tree; a person takes the class gs-ac&lt;number&gt; of the first item whose criteria the person meets.</summary>
public sealed class AccentItems
{
	private readonly List<(string CssClass, CriteriaTerm Filter)> _items = new();

	public AccentItems(PropertiesContext propertiesContext, XmlElement valueElement)
	{
		XmlElement? list = propertiesContext.File.GetValueElement(valueElement, "accent-items-list");
		if (list == null)
		{
			return;
		}
		foreach (XmlElement item in list.SelectNodes("p[@k='accent-item']")!)
		{
			string number = propertiesContext.File.GetValueString(item, "accent-item.number");
			XmlElement? tree = propertiesContext.File.GetValueElement(item, "criteria-tree");
			if (!string.IsNullOrEmpty(number) && tree != null)
			{
				_items.Add(("gs-ac" + number, CriteriaTree.GetFilter(propertiesContext, tree)));
			}
		}
	}

	/// <summary>The class of the person's accent, else empty.</summary>
	public string GetAccentClass(Person person)
	{
		foreach (var (cssClass, filter) in _items)
		{
			if (filter.Evaluate(person))
			{
				return cssClass;
			}
		}
		return string.Empty;
	}
}
