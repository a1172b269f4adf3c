using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using CalnoVia.Utility;

namespace CalnoVia.Properties
{
    /// <summary>
    /// The languages of the interface and of the book. Languages\&lt;culture&gt;.xml (the user's copy
    /// first) holds &lt;p k="key" n="name" v="value"/&gt; elements: n is the key's name in the interface,
    /// v the property's value in a book of that language. properties.xml holds the names of the
    /// definitions' own language.
    /// </summary>
    public class Localizer
    {
        private const string kLanguagesFolder = "Languages";
        private static readonly Regex _cultureName = new Regex("^[a-z]{2,3}(-[a-z]{2,4})?$", RegexOptions.IgnoreCase);

        private readonly FolderSet _folders;

        public Localizer(FolderSet folders)
        {
            _folders = folders;
        }

        /// <summary>The languages that have a file, by culture name ("en", "en-us"), with their own names.</summary>
        public Dictionary<string, string> GetLanguageDictionary()
        {
            var languages = new Dictionary<string, string>();
            foreach (string folder in _folders.GetSubFolders(kLanguagesFolder, false))
            {
                foreach (string name in Directory.GetFiles(folder, "*.xml").Select(Path.GetFileNameWithoutExtension))
                {
                    if (_cultureName.IsMatch(name) && !languages.ContainsKey(name))
                    {
                        languages[name] = GetLanguageName(name);
                    }
                }
            }
            return languages;
        }

        /// <summary>The culture and the ones it falls back on, least specific first: "en-us" gives "en", "en-us".</summary>
        public List<string> GetCultures(string culture)
        {
            var cultures = new List<string>();
            int dash = culture.IndexOf('-');
            if (dash > 0)
            {
                cultures.Add(culture.Substring(0, dash));
            }
            cultures.Add(culture);
            return cultures;
        }

        /// <summary>Gives the definitions the names of the language.</summary>
        public void LocalizeUserInterface(string language, PropertyDefinitions definitions)
        {
            definitions.ResetNames();
            foreach (string path in GetLanguageFiles(language))
            {
                Apply(definitions, path, "n", false);
            }
        }

        /// <summary>Gives the definitions the default values of the book's language.</summary>
        public void LocalizeFileValues(string culture, PropertyDefinitions definitions)
        {
            definitions.ResetDefaultValues();
            foreach (string path in GetLanguageFiles(culture))
            {
                Apply(definitions, path, "v", false);
            }
        }

        /// <summary>
        /// Sets the attribute (n: names, v: default values) of each &lt;p k&gt; of the file on its
        /// definition; a value of a key with no definition gets a plain one.
        /// </summary>
        internal static void Apply(PropertyDefinitions definitions, string path, string attribute, bool stringsOnly)
        {
            var document = new XmlDocument();
            document.Load(path);
            foreach (XmlElement element in document.SelectNodes("//p[@k and @" + attribute + "]"))
            {
                string key = element.GetAttribute("k");
                if (stringsOnly && !key.StartsWith("strings", System.StringComparison.Ordinal))
                {
                    continue;
                }

                if (attribute == "n")
                {
                    if (definitions.TryGetValue(key, out var definition))
                    {
                        definition.Name = element.GetAttribute(attribute);
                    }
                }
                else
                {
                    definitions.GetOrAdd(key).DefaultValue = element.GetAttribute(attribute);
                }
            }
        }

        private IEnumerable<string> GetLanguageFiles(string culture)
        {
            return GetCultures(culture)
                .Select(name => _folders.GetFilePath(Path.Combine(kLanguagesFolder, name + ".xml")))
                .Where(path => path != null);
        }

        private static string GetLanguageName(string name)
        {
            try
            {
                return CultureInfo.GetCultureInfo(name).NativeName;
            }
            catch (CultureNotFoundException)
            {
                return name;
            }
        }
    }
}
