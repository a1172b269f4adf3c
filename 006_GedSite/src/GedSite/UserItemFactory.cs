/*
 * A single shared factory turns a configuration element into a UserItem subclass chosen by the
 * element's "k" attribute, and gives each item the next number in sequence. Reset sets the next id
 * to 1. Without a Reset the first id is 0, because the field starts at its default of zero.
 * Several keys map to the same class: the four item-chapter-people keys, both css keys, both
 * javascript keys, item-link and item-link-fixed, and item-heading and item-text.
 */
namespace GedSite;

using System.Xml;
using GedcomPublisher;
using CalnoVia.Properties;
using CalnoVia.Xml;

public sealed class UserItemFactory
{
	private static UserItemFactory instance = null;
	private static readonly object padlock = new object();
	private int nextUserItemId;

	public static UserItemFactory GetFactory()
	{
		// The lock makes sure only one instance is created, even when the first calls come from
		// several threads at once.
		lock (padlock)
		{
			if (instance == null)
			{
				instance = new UserItemFactory();
			}

			return instance;
		}
	}

	private UserItemFactory()
	{
	}

	public void Reset()
	{
		this.nextUserItemId = 1;
	}

	public UserItem Create(OutputContext oc, PropertiesContext pc, XmlElement element)
	{
		// A missing attribute gives "", which matches no case and so throws below.
		string attributeValue = element.GetAttributeValue("k", "");
		// The id is taken before the key is checked, so an unknown key still uses up a number.
		// After Reset, a failing key takes id 1 and the next item created gets 2.
		int id = this.nextUserItemId++;

		switch (attributeValue)
		{
			case "item-anchor":
				return new UserItemAnchor(oc, pc, element, id);

			case "item-chapter":
				return new Chapter(oc, pc, element, id);

			case "item-chapter-people":
				return new ChapterPeople(oc, pc, element, id);

			case "item-chapter-people-ancestors":
				return new ChapterPeople(oc, pc, element, id);

			case "item-chapter-people-descendants":
				return new ChapterPeople(oc, pc, element, id);

			case "item-chapter-people-picked":
				return new ChapterPeople(oc, pc, element, id);

			case "item-chapter-person":
				return new ChapterPerson(oc, pc, element, id);

			case "item-css-link":
				return new UserItemCss(oc, pc, element, id);

			case "item-css-text":
				return new UserItemCss(oc, pc, element, id);

			case "item-data":
				return new UserItemNoOperation(oc, pc, element, id);

			case "item-heading":
				return new UserItemHeading(oc, pc, element, id);

			case "item-image":
				return new UserItemImage(oc, pc, element, id);

			case "item-image-person":
				return new UserItemImagePerson(oc, pc, element, id);

			case "item-include":
				return new UserItemInclude(oc, pc, element, id);

			case "item-javascript-link":
				return new UserItemJavascript(oc, pc, element, id);

			case "item-javascript-text":
				return new UserItemJavascript(oc, pc, element, id);

			case "item-link":
				return new UserItemLink(oc, pc, element, id);

			case "item-link-anchor":
				return new UserItemLinkAnchor(oc, pc, element, id);

			case "item-link-fixed":
				return new UserItemLink(oc, pc, element, id);

			case "item-link-person":
				return new UserItemPersonLink(oc, pc, element, id);

			case "item-list-type":
				return new UserItemListType(oc, pc, element, id);

			case "item-lop":
				return new UserItemListOfPeople(oc, pc, element, id);

			case "item-name-icons-table":
				return new UserItemNameIconsTable(oc, pc, element, id);

			case "item-ptoc":
				return new UserItemPageToC(oc, pc, element, id);

			case "item-text":
				return new UserItemHeading(oc, pc, element, id);
		}

		// Matching is exact and case-sensitive.
		throw new ArgumentException(string.Format("No class for UserItem key '{0}'", attributeValue));
	}
}
