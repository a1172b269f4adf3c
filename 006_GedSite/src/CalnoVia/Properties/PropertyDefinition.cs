using System.Globalization;
using System.Xml;
using CalnoVia.Html;

namespace CalnoVia.Properties
{
    /// <summary>
    /// One property as properties.xml defines it:
    /// &lt;p k="group.subkey" t="type" d="default" c="classes" n="name" handler="class"/&gt;.
    /// Every attribute but k may be left out: the type is then "text", the name is made from the key.
    /// </summary>
    public class PropertyDefinition
    {
        private XmlElement _element;
        private string _baseName;
        private string _baseDefaultValue = string.Empty;

        public PropertyDefinition(string key)
        {
            Key = key;
            Name = _baseName = GetNameFromKey(key);
        }

        public string Key { get; }

        /// <summary>The name in the interface's language.</summary>
        public string Name { get; set; }

        /// <summary>The kind of value and of control: text, bool, int, enum, file, folder, color, list, group, button…</summary>
        public string Type { get; private set; } = "text";

        /// <summary>Space-separated classes that sort properties for the code ("string", "color", "css", "gedcom-factor"…).</summary>
        public string Class { get; private set; } = string.Empty;

        /// <summary>The value of a property that the file lacks, in the language applied last.</summary>
        public string DefaultValue { get; set; } = string.Empty;

        /// <summary>The class that handles the property: a dialog handler, button handler or validator.</summary>
        public string Handler { get; private set; } = string.Empty;

        public bool IsPath() => Type == "file" || Type == "folder";

        public PropertyKey SplitKeyIntoGroupAndSubkey() => new PropertyKey(Key);

        /// <summary>Any other attribute of the definition (what a control needs), else an empty string.</summary>
        public string GetAttribute(string name) => _element?.GetAttribute(name) ?? string.Empty;

        /// <summary>
        /// Writes the definition as an entry of a Languages file: its name, and the value of a strings-* key.
        /// </summary>
        public void AppendLocalizedXml(HtmlBuilder xml)
        {
            string value = Key.StartsWith("strings", System.StringComparison.Ordinal) ? HtmlUtility.GetAttribute("v", DefaultValue) : string.Empty;
            xml.Append("  ").Tag("p", string.Empty, HtmlUtility.GetAttribute("k", Key), HtmlUtility.GetAttribute("n", Name), value).AppendLine();
        }

        internal virtual void Load(XmlElement element)
        {
            _element = element;
            if (element.HasAttribute("n"))
            {
                Name = _baseName = element.GetAttribute("n");
            }
            if (element.HasAttribute("t"))
            {
                Type = element.GetAttribute("t");
            }
            if (element.HasAttribute("d"))
            {
                DefaultValue = _baseDefaultValue = element.GetAttribute("d");
            }
            if (element.HasAttribute("c"))
            {
                Class = element.GetAttribute("c");
            }
            if (element.HasAttribute("handler"))
            {
                Handler = element.GetAttribute("handler");
            }
        }

        internal void ResetName() => Name = _baseName;

        internal void ResetDefaultValue() => DefaultValue = _baseDefaultValue;

        /// <summary>"strings-age-text.year-format" gives "Year format".</summary>
        internal static string GetNameFromKey(string key)
        {
            string name = new PropertyKey(key).Subkey.Replace('-', ' ');
            return name.Length == 0 ? name : char.ToUpper(name[0], CultureInfo.InvariantCulture) + name.Substring(1);
        }
    }
}
