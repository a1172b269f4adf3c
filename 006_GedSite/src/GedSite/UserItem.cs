using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using GedSite.ScriptLibrary;

namespace GedSite
{
	/// <summary>Base class for user-defined items to display in the generated page.</summary>
	public abstract class UserItem
	{
		protected OutputContext _oc;
		protected PropertiesContext _pc;
		protected XmlElement _valueElement;
		private int id;

		/// <summary>Perform the construction common to UserItem objects.</summary>
		public UserItem(OutputContext outputContext, PropertiesContext propertiesContext, XmlElement valueElement, int id)
		{
			_oc = outputContext;
			_pc = propertiesContext;
			_valueElement = valueElement;
			ItemKey = valueElement.GetAttributeValue("k", "");
			ID = id;
			MenuLocation = GetMenuLocation();
		}

		/// <summary>Gets the first character of the ampersand sequence.</summary>
		public string AccessKey => _pc.File.GetValueString(_valueElement, "item.access-key");

		/// <summary>Gets the attribute value of 'k', the type of item.</summary>
		public string ItemKey { get; }

		/// <summary>Gets or sets a bool indicating if the item is to be emitted as a list item.</summary>
		public bool ListItem { get; protected set; }

		/// <summary>Gets or sets a bool indicating if the item is included in PageSpecificCollection.</summary>
		public bool PageItem { get; protected set; } = false;
		
		/// <summary>Gets or sets the Data Source ID to which this item applies.</summary>
		public virtual int PageId { get; set; }

		/// <summary>Gets a bool indicating if the item includes a TableRow element.</summary>
		public bool TableRow { get; protected set; } = false;

		public XmlElement ValueElement => _valueElement;

		/// <summary>Gets the value of the HTML 'id' attribute.</summary>
		public string HtmlID { get; private set; }

		/// <summary>Gets or sets the value of the ID.</summary>
		public int ID
		{
			get { return id; }
			set
			{
				id = value;
				HtmlID = string.Format("ui{0}", id.ToString());
			}
		}

		/// <summary>Gets the location of item displayed on lists and top navlist.</summary>
		public MenuLocation MenuLocation { get; protected set; }

		private MenuLocation GetMenuLocation()
		{
			MenuLocation value = 0;
			string group = _pc.File.GetValueString(_valueElement, "item.menu");
			if (group.IndexOf("top") != -1)
			{
				value |= MenuLocation.TopMenuBar;
			}
			if (group.IndexOf("menubar") != -1)
			{
				value |= MenuLocation.LevelMenuBar;
			}
			if (group.IndexOf("sidemenu") != -1)
			{
				value |= MenuLocation.LevelSideMenu;
			}
			if (group.IndexOf("bottom") != -1)
			{
				value |= MenuLocation.LevelBottomMenu;
			}
			return value;
		}

		/// <summary>Gets the value resolved from 'item.url' or 'item.url-fixed' attributes.</summary>
		public virtual string GetUrl()
		{
			string url = _pc.File.GetValueString(_valueElement, "item.url");
			if (string.IsNullOrEmpty(url))
			{
				url = _pc.File.GetValueString(_valueElement, "item.url-fixed");
			}
			return url;
		}

		/// <summary>Resolve title attribute to a title for display.</summary>
		public virtual string GetTitle()
		{
			return _oc.ResolveTextCodes(_pc.File.GetValueString(_valueElement, "item.title"));
		}

		/// <summary>Emit code for a User-defined menu link.</summary>
		public virtual void EmitLink(Page page, HtmlBuilder html)
		{
			StringBuilderScraper html2 = new StringBuilderScraper(html.StringBuilder);
			string accessKeyValue = _pc.File.GetValueString(_valueElement, "item.access-key");
			html.TagOpenStart("a")
				.AttributeHRef(GetUrl());
			if (!accessKeyValue.IsNullOrEmpty())
			{
				html.Attribute("accesskey", accessKeyValue);
			}
			html.TagOpenEnd();
			html.Append(GetTitle());
			html.TagClose();
			string htmlString = html2.Scrape();
			string description = _pc.File.GetValueString(_valueElement, "item.description");
			html.ListBuilder.Add(htmlString, description);
		}
		/// <summary>Emit contents for this item, excepting the i.e., 'page index added' display.</summary>
		public abstract void EmitContent(Page page, HtmlBuilder html);

		/// <summary>Concatenate the string basee don the horizontal alignment.</summary>
		/// <param name="classPrefix">The value to which is appended the item.align property.</param>
		/// <param name="key">The key to use instead of item.align.</param>
		/// <returns>classPrefix+alignment</returns>
		protected string GetAlignClass(string classPrefix, string key = "item.align")
		{
			string value = _pc.File.GetValueString(_valueElement, key);
			return classPrefix + value;
		}
		protected string GetClearClass(string key = "item.clear")
		{
			string clear = _pc.File.GetValueString(_valueElement, key);
			return clear.Equals("none") ? string.Empty : "gs-clear-" + clear;
		}
		protected string GetClearParameter()
		{
			string clear = _pc.File.GetValueString(_valueElement, "item.clear");
			return clear.Equals("none") ? string.Empty : string.Format("clear:{0};", clear);
		}
		/// <summary>Substitute the name of the specified person in for specified codes in the input title string.</summary>
		protected static string TitlePersonSubstitution(string title, Person subject)
		{
			if (title.IndexOf('[') == -1)
				return title;
			string name = subject.Name.Format(null, CalnoVia.Utility.PartsFormatType.BirthName);
			title = title.Replace("[S]", name);
			title = title.Replace("[P]", name);
			title = title.Replace("[P1]", name);
			return title;
		}
		/// <summary>Substitute the name of the specified person in for specified codes in the input title string.</summary>
		protected static string TitlePersonSubstitution(string title, Person p1, Person p2)
		{
			if (title.IndexOf('[') == -1)
				return title;
			string name = p1.Name.Format(null, CalnoVia.Utility.PartsFormatType.BirthName);
			title = title.Replace("[S]", name);
			title = title.Replace("[P]", name);
			title = title.Replace("[P1]", name);
			name = p2.Name.Format(null, CalnoVia.Utility.PartsFormatType.BirthName);
			title = title.Replace("[P2]", name);
			return title;
		}
		/// <summary>Format a string value and add it into the HTML.</summary>
		/// <remarks>If code='item.text', _valueElement for the 'p' with k='item.text'.</remarks>
		/// <param name="html"></param>
		/// <returns>Returns html value.</returns>
		protected IHtmlBuilder AppendTextProperty(IHtmlBuilder html, string key)
		{
			string value = _pc.File.GetValueString(_valueElement, key);
			if (string.IsNullOrEmpty(value))
				return html;
			bool isHtml = value.IndexOf('<') != -1;
			value = _oc.ResolveTextCodes(value, isHtml);
			if (isHtml)
				return html.Append(value);          // Append value is already HTML
											   // else: Wrap value in paragraph mark and append
			html.TagOpen("p");
			html.Append(value);
			html.TagClose();
			return html;
		}
		/// <summary>Return resolved and possibly converted from text to HTML.</summary>
		/// <param name="key">The attribute key.</param>
		/// <returns>The value.</returns>
		protected string GetTextProperty(string key)
		{
			string value = _pc.File.GetValueString(_valueElement, key);
			bool isHtml = value.IndexOf('<') != -1;
			value = _oc.ResolveTextCodes(value, isHtml);
			if (isHtml)
			{
				return value;
			}
			return value.TextToHtml("p", true);
		}
		
		/// <summary>Extracts anchor names from the specified text.</summary>
		/// <param name="anchors">Anchor manager to which the names are added.</param>
		/// <param name="href">HREF to be associatedwith the anchors.</param>
		/// <param name="text">Text in which to search anchors.</param>
		protected void AddAnchorsFromText(AnchorManager anchors, string href, string text)
		{
			int anchorCodeIndex = text.IndexOfIgnoreCase("[anchor:");
			if (anchorCodeIndex == -1)
				return;
			List<string> anchorReferences = GetAnchorsInText(text, anchorCodeIndex);
			for (int i = 0; i < anchorReferences.Count; i++)
			{
				anchors.Add(anchorReferences[i], href);
			}
		}
		/// <summary>Get the list of anchor codes for later substitution.</summary>
		private static List<string> GetAnchorsInText(string text, int startIndex)
		{
			List<string> anchors = new List<string>();
			while (true)
			{
				startIndex = text.IndexOfNonEscaped('[', startIndex);
				if (startIndex == -1)
					break;
				int endIndex = text.IndexOfNonEscaped(']', startIndex);
				if (endIndex == -1)
					break;          // PROBLEM - there is no closing bracket
				string macro = text.Substring(startIndex, endIndex - startIndex + 1);
				startIndex = endIndex + 1;
				if (macro.StartsWithIgnoreCase("[anchor:"))
				{
					int macroSeparator = macro.IndexOfNonEscaped(':', 1);
					if (macroSeparator != -1)
					{
						int nameLength = macro.Length - macroSeparator - 2;
						if (nameLength > 0)
						{
							string anchor = macro.Substring(macroSeparator + 1, nameLength);
							anchors.Add(anchor);
						}
					}
				}
			}
			return anchors;
		}
		/// <summary>Return a string showing the item title and the chain of titles of parent items.</summary>
		/// <remarks>Function is static to allow calling in class initialization.</remarks>
		/// <param name="element">The element from which to search.</param>
		/// <returns></returns>
		internal static string GetTitlePath(XmlElement element)
		{
			var title = "";
			while (element != null)
			{
				XmlElement titleProperty = element.SelectSingleElement("p[@k='item.title']");
				if (titleProperty != null)
				{
					string text = titleProperty.GetAttributeOrElementText("v", "");
					if (!text.IsNullOrEmpty())
					{
						if (!title.IsNullOrEmpty())
							title = "." + title;
						title = text + title;
					}
				}
				element = element.ParentNode as XmlElement;
			}
			if (title.IsNullOrEmpty())
				return "(unknown)";
			return title;
		}
	}
}
