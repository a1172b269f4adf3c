using System.Collections.Generic;
using System.Xml;

namespace CalnoVia.Properties
{
    /// <summary>
    /// A property whose value is one of a list: &lt;p k="key" t="enum" d="default"&gt;&lt;e k="value" n="name"/&gt;…&lt;/p&gt;.
    /// </summary>
    public class PropertyDefinitionEnum : PropertyDefinition
    {
        public PropertyDefinitionEnum(string key)
            : base(key)
        {
        }

        public List<IPropertySourceListItem> Values { get; } = new List<IPropertySourceListItem>();

        /// <summary>Returns the name of the value, else an empty string.</summary>
        public string GetEnumNameByKey(string key)
        {
            return Values.Find(item => item.Key == key)?.Name ?? string.Empty;
        }

        internal override void Load(XmlElement element)
        {
            base.Load(element);
            foreach (XmlElement value in element.SelectNodes("e"))
            {
                string key = value.GetAttribute("k");
                Values.Add(new PropertySourceListItem(key, value.HasAttribute("n") ? value.GetAttribute("n") : GetNameFromKey(key)));
            }
        }
    }
}
