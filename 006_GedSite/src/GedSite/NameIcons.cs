/*
 * Loads the enabled name-icon items from the configuration into an ordered list and applies the
 * matching ones to a name string. Construction also records whether any icon is active in some
 * context and whether any has a description. Callers can use these flags to skip icon work or
 * description output.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.Xml;


namespace GedSite
{
	internal sealed class NameIcons : IEnumerable<NameIcon>
	{
		public NameIcons(PropertiesContext propertiesContext)
		{
			_icons = new List<NameIcon>();
			XmlElement iconsElement = propertiesContext.File.GetValueElement(propertiesContext.ParentElement, "name-icons.name-icons");
			// Without a name-icons element the list stays empty and both flags stay false.
			if (iconsElement == null)
			{
				return;
			}

			foreach (XmlElement iconElement in iconsElement.GetNodeList("p[@k='item-name-icon']"))
			{
				if (propertiesContext.File.GetValueBoolean(iconElement, "item.enabled", false))
				{
					NameIcon icon = new NameIcon(propertiesContext, iconElement);
					// Icons with no context are still kept for enumeration, but they never match
					// in GetIcons.
					if (icon.HasContext())
					{
						HasIcons = true;
					}
					if (!string.IsNullOrEmpty(icon.Description))
					{
						HasDescriptions = true;
					}
					_icons.Add(icon);
				}
			}
		}


		public NameIcon this[int index] => _icons[index];

		public bool HasIcons { get; private set; }
		public bool HasDescriptions { get; private set; }


		public string GetIcons(NameIconContext context, Person person, string name)
		{
			if (_icons.Count == 0)
				return name;

			// Walking backwards keeps before-name icons in list order. With A and B both before
			// the name, B is added first giving B+name, then A gives A+B+name. After-name icons
			// come out reversed, as name+B+A.
			for (int i = _icons.Count - 1; i >= 0; i--)
			{
				NameIcon icon = _icons[i];
				if (icon.HasContext(context) && icon.SelectedPerson(person))
				{
					name = icon.AddIcon(name);
				}
			}
			return name;
		}


		public IEnumerator<NameIcon> GetEnumerator()
		{
			return _icons.GetEnumerator();
		}


		IEnumerator IEnumerable.GetEnumerator()
		{
			return _icons.GetEnumerator();
		}


		private readonly List<NameIcon> _icons;
	}
}
