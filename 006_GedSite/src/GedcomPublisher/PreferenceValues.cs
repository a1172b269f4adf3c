/*
 * Exposes three application settings as an XML element and writes edited values back. Load builds
 * a p element keyed "preferences" that holds one p child per setting, with k and v attributes.
 * Save finds each child by its key and falls back to a default when none is present.
 */
using GedcomPublisher.Properties;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Xml;
using System.Xml;

namespace GedcomPublisher
	{
	sealed class PreferenceValues : IExternalDocument
		{
		#region IExternalDocument Accessors
		public XmlElement Load()
			{
			const string kKeyKey = @"k";
			const string kKeyValue = @"v";
			const string kProperty = @"p";

			HtmlBuilder xml = new();
			xml.TagOpen(kProperty, HtmlUtility.GetAttribute(kKeyKey, @"preferences"));

			WritePreferenceToXml(xml, @"preferences.upgrade-query-period", Settings.Default.upgrade_query_period);
			// Stored as "1" or "0".
			WritePreferenceToXml(xml, @"preferences.show-list-item-tooltips", Settings.Default.ui_show_list_tooltips ? @"1" : @"0");
			WritePreferenceToXml(xml, @"preferences.default-html-editor", Settings.Default.ui_default_html_editor);

			xml.TagClose();

			XmlDocument doc = new();
			doc.LoadXml(xml.ToString());
			return doc.DocumentElement!;
			}
		private static void WritePreferenceToXml(HtmlBuilder xml, string key, string value)
			{
			xml.Tag("p", string.Empty,
				HtmlUtility.GetAttribute(@"k", key),
				HtmlUtility.GetAttribute(@"v", value)
				);
			}

		public void Save(XmlElement dataElement)
			{
			// The defaults apply only when no p child carries the key; an element that is present
			// supplies its v value.
			Settings.Default.upgrade_query_period = GetPreferenceString(dataElement, @"preferences.upgrade-query-period", @"never");
			Settings.Default.ui_show_list_tooltips = GetPreferenceBoolean(dataElement, @"preferences.show-list-item-tooltips", true);
			Settings.Default.ui_default_html_editor = GetPreferenceString(dataElement, @"preferences.default-html-editor", @"html");
			}
		#endregion

		#region Helpers
		private static bool GetPreferenceBoolean(XmlElement dataElement, string key, bool defaultValue)
			{
			XmlElement? xmlElement = dataElement.SelectSingleNode(@"p[@k='" + key + @"']") as XmlElement;
			// A found element is read with a default of false, so the true passed here applies
			// only when the element is missing.
			return xmlElement?.GetAttributeBoolean(@"v", false) ?? defaultValue;
			}
		private static string GetPreferenceString(XmlElement dataElement, string key, string defaultValue)
			{
			XmlElement? xmlElement = dataElement.SelectSingleNode(@"p[@k='" + key + @"']") as XmlElement;
			// An element without a v attribute gives an empty string, not the default.
			return xmlElement?.GetAttribute(@"v") ?? defaultValue;
			}
		#endregion
		}
	}
