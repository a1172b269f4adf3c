using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using CalnoVia.Utility;

namespace CalnoVia.Properties
{
    /// <summary>
    /// A set of property values kept in a file of its own (a theme's theme.xml): &lt;p k="key" v="value"/&gt;
    /// elements under the root, as in a project file. Loading puts them into the project's values.
    /// </summary>
    public class Theme
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        public Theme(string type)
        {
            Type = type;
        }

        /// <summary>The kind of set ("Theme"), for the log.</summary>
        public string Type { get; }

        /// <summary>
        /// Puts the set's values into the project file: all of them when the set was just chosen
        /// (<paramref name="themeChange"/>), else only those the project does not set itself.
        /// </summary>
        public void Load(PropertiesContext context, string filePath, bool themeChange)
        {
            var values = ReadValues(filePath);
            log.Info("{0} '{1}': {2} values", Type, filePath, values.Count);
            foreach (var value in values)
            {
                if (themeChange || context.File.GetValueElement(value.Key) == null)
                {
                    context.File.SetPropertyValue(value.Key, value.Value);
                }
            }
        }

        /// <summary>
        /// Returns to their defaults the project's properties whose keys start with the prefix and
        /// that the set does not hold.
        /// </summary>
        public void ResetNonThemeProperties(PropertiesContext context, string filePath, string prefix)
        {
            var values = ReadValues(filePath);
            var root = context.File.DocumentElement;
            foreach (var element in root.SelectNodes("p").Cast<XmlElement>().ToList())
            {
                string key = element.GetAttribute("k");
                if (key.StartsWith(prefix, StringComparison.Ordinal) && !values.ContainsKey(key))
                {
                    root.RemoveChild(element);
                    context.File.Changed = true;
                }
            }
        }

        private static Dictionary<string, string> ReadValues(string filePath)
        {
            var values = new Dictionary<string, string>();
            if (!File.Exists(filePath))
            {
                return values;
            }
            var document = new XmlDocument();
            document.Load(filePath);
            foreach (XmlElement element in document.DocumentElement.SelectNodes("p[@k]"))
            {
                values[element.GetAttribute("k")] = element.HasAttribute("v") ? element.GetAttribute("v") : element.SelectSingleNode("v")?.InnerText ?? string.Empty;
            }
            return values;
        }
    }
}
