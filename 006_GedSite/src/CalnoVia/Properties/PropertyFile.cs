using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml;
using CalnoVia.Utility;

namespace CalnoVia.Properties
{
    /// <summary>
    /// A project file (.gpfile): XML of nested &lt;p k="key" v="value"&gt; elements under a root that
    /// carries the program version. A list is a &lt;p k="list-key"&gt; whose items are &lt;p k="item-group"&gt;
    /// elements holding their own properties (item.enabled, item.title…). A key that the file lacks
    /// reads as its definition's default.
    /// </summary>
    public class PropertyFile
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        private const string kProperty = "p";
        private const string kKey = "k";
        private const string kValue = "v";
        private const string kVersion = "version";

        private readonly PropertyDefinitions _definitions;
        private XmlDocument _document = new XmlDocument();

        public PropertyFile(PropertyDefinitions definitions)
        {
            _definitions = definitions;
            _document.AppendChild(_document.CreateElement(kProperty));
        }

        public bool Changed { get; set; }

        public string FilePath { get; private set; } = string.Empty;

        public XmlElement DocumentElement => _document.DocumentElement;

        /// <summary>The version of the program that made the file (0.0 when it has none).</summary>
        public Version Version => Version.TryParse(DocumentElement.GetAttribute(kVersion), out var version) ? version : new Version(0, 0);

        public string ShortVersion => $"{Version.Major}.{Version.Minor}.{Math.Max(Version.Build, 0)}";

        public void SetVersion()
        {
            DocumentElement.SetAttribute(kVersion, ProgramVersion.Version.ToString());
            Changed = true;
        }

        public void Load(string filePath)
        {
            var document = new XmlDocument();
            document.Load(filePath);
            if (document.DocumentElement.Name != kProperty)
            {
                throw new XmlException($"'{filePath}' is not a project file: its root is <{document.DocumentElement.Name}>, not <{kProperty}>.");
            }
            _document = document;
            FilePath = filePath;
            Changed = false;
        }

        public void SaveAs(string filePath)
        {
            log.Info("Saving '{0}'", filePath);
            // A saved file is in this version's form (GedPubFileConverter has brought it up to date).
            DocumentElement.SetAttribute(kVersion, ProgramVersion.Version.ToString());
            Save(_document, filePath);
            FilePath = filePath;
            Changed = false;
        }

        public PropertyFile Clone()
        {
            return new PropertyFile(_definitions)
            {
                _document = (XmlDocument)_document.Clone(),
                FilePath = FilePath,
                Changed = Changed
            };
        }

        #region Values

        public string GetValueString(string key) => GetValueString(DocumentElement, key, false);

        /// <summary>With <paramref name="global"/>, the key is looked for at any depth.</summary>
        public string GetValueString(string key, bool global) => GetValueString(DocumentElement, key, global);

        public string GetValueString(XmlElement parent, string key) => GetValueString(parent, key, false);

        public string GetValueString(XmlElement parent, string group, string subkey) => GetValueString(parent, PropertyKey.Combine(group, subkey), false);

        public bool GetValueBoolean(string key) => IsTrue(GetValueString(key));

        public bool GetValueBoolean(string key, bool global) => IsTrue(GetValueString(key, global));

        public bool GetValueBoolean(XmlElement parent, string key) => IsTrue(GetValueString(parent, key));

        /// <summary>The item's own value, else its definition's default; <paramref name="defaultValue"/> when nothing defines the key.</summary>
        public bool GetValueBoolean(XmlElement parent, string key, bool defaultValue) =>
            GetValueElement(parent, key) == null && _definitions.GetProperty(key) == null ? defaultValue : IsTrue(GetValueString(parent, key));

        public int GetValueInt(string key) => ToInt(GetValueString(key));

        public int GetValueInt(string key, bool global) => ToInt(GetValueString(key, global));

        public int GetValueInt(XmlElement parent, string key) => ToInt(GetValueString(parent, key));

        public int GetValueInt(XmlElement parent, string key, bool global) => ToInt(GetValueString(parent, key, global));

        /// <summary>Whether a list item is on: its item.enabled value.</summary>
        public bool GetEnabled(XmlElement item) => GetValueBoolean(item, "item.enabled");

        /// <summary>Returns the element of the key (a list, or an item's group), else null.</summary>
        public XmlElement GetValueElement(string key) => GetValueElement(DocumentElement, key);

        public XmlElement GetValueElement(XmlElement parent, string key) => parent?.SelectSingleNode(GetSelectKey(key)) as XmlElement;

        public void SetPropertyValue(string key, string value) => SetPropertyValue(DocumentElement, key, value);

        public void SetPropertyValue(PropertyValue propertyValue) => SetPropertyValue(DocumentElement, propertyValue.Key, propertyValue.Value);

        public void SetPropertyValue(XmlElement parent, string key, string value)
        {
            value ??= string.Empty;
            // A value that the file already reads (its own, or the definition's default) changes nothing.
            bool changed = GetValueString(parent, key, false) != value;
            var element = GetValueElement(parent, key);
            if (element == null)
            {
                element = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(kProperty));
                element.SetAttribute(kKey, key);
            }
            else if (!changed)
            {
                return;
            }

            foreach (XmlNode valueElement in element.SelectNodes(kValue))
            {
                element.RemoveChild(valueElement);
            }
            element.SetAttribute(kValue, value);
            Changed |= changed;
        }

        #endregion Values

        #region Static

        /// <summary>The XPath that selects the child property of the key.</summary>
        public static string GetSelectKey(string key) => kProperty + "[@" + kKey + "='" + key + "']";

        /// <summary>
        /// Returns the value of the element that <paramref name="query"/> selects under the parent
        /// (its v attribute, else the text of its v child), removing the element if asked.
        /// </summary>
        public static string GetXmlValue(XmlElement parent, string query, bool remove)
        {
            if (parent.SelectSingleNode(query) is not XmlElement child)
            {
                return string.Empty;
            }

            string value = GetValue(child);
            if (remove)
            {
                parent.RemoveChild(child);
            }
            return value;
        }

        /// <summary>Adds to the parent the &lt;p&gt; children of the root of the XML text; returns how many.</summary>
        public static int AddXmlItemsToParent(XmlElement parent, string text)
        {
            var document = new XmlDocument();
            document.LoadXml(text);
            int count = 0;
            foreach (XmlElement element in document.DocumentElement.SelectNodes(kProperty))
            {
                parent.AppendChild(parent.OwnerDocument.ImportNode(element, true));
                count++;
            }
            return count;
        }

        /// <summary>Writes indented UTF-8 XML, keeping line breaks inside values.</summary>
        internal static void Save(XmlDocument document, string filePath)
        {
            var settings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = "\t",
                Encoding = new UTF8Encoding(false),
                NewLineHandling = NewLineHandling.Entitize
            };
            using var writer = XmlWriter.Create(filePath, settings);
            document.Save(writer);
        }

        #endregion Static

        private string GetValueString(XmlElement parent, string key, bool global)
        {
            var element = parent?.SelectSingleNode((global ? ".//" : string.Empty) + GetSelectKey(key)) as XmlElement;
            return element == null ? _definitions.GetDefaultValue(key) : GetValue(element);
        }

        private static string GetValue(XmlElement element)
        {
            if (element.HasAttribute(kValue))
            {
                return element.GetAttribute(kValue);
            }
            return element.SelectSingleNode(kValue)?.InnerText ?? string.Empty;
        }

        private static bool IsTrue(string value) => value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);

        private static int ToInt(string value) => int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : 0;
    }
}
