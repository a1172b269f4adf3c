using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CalnoVia.Utility;

namespace CalnoVia.Properties
{
    /// <summary>
    /// Everything the program reads its settings through: the definitions, the open project file,
    /// the element whose properties are being read (the file's root, or an item), the names of the
    /// interface, the book's wording, the lists that properties choose from, and the paths.
    /// </summary>
    public class PropertiesContext
    {
        private readonly Dictionary<string, List<IPropertySourceListItem>> _dataLists = new Dictionary<string, List<IPropertySourceListItem>>();
        private readonly Dictionary<string, Func<List<IPropertySourceListItem>>> _dataListFunctions = new Dictionary<string, Func<List<IPropertySourceListItem>>>();
        private readonly HashSet<string> _resourcesInUse = new HashSet<string>();
        private PropertyFile _file;

        /// <summary>
        /// Loads the definitions file found through the folders (the user's copy first) and gives the
        /// definitions the default values of <paramref name="defaultLanguage"/>. Its names are those
        /// of <paramref name="definitionsLanguage"/>.
        /// </summary>
        public PropertiesContext(FolderSet folderSet, string definitionsFileName, PropertyDefinitions definitions, string definitionsLanguage, string defaultLanguage)
        {
            FolderSet = folderSet;
            Definitions = definitions;
            string path = folderSet.GetFilePath(definitionsFileName)
                ?? throw new FileNotFoundException("Property definitions not found", definitionsFileName);
            definitions.Load(path);
            Localizer = new Localizer(folderSet);
            Localizer.LocalizeFileValues(defaultLanguage, definitions);
        }

        public FolderSet FolderSet { get; }

        public PropertyDefinitions Definitions { get; }

        public Localizer Localizer { get; }

        /// <summary>The group the panel shows.</summary>
        public string DefinitionsGroupKey { get; set; }

        /// <summary>The open project file; setting it makes its root the <see cref="ParentElement"/>.</summary>
        public PropertyFile File
        {
            get => _file;
            set
            {
                _file = value;
                ParentElement = value?.DocumentElement;
            }
        }

        public XmlElement ParentElement { get; set; }

        public IRelativePaths Paths { get; set; }

        /// <summary>The properties panel (a control of the user-interface assembly).</summary>
        public object PropertiesControl { get; set; }

        public int EditorWindowSplitterDistance { get; set; }

        public string TextEditorWindowPlacement { get; set; }

        public string ItemEditorWindowPlacement { get; set; }

        public bool HtmlEditorIsDefault { get; set; }

        /// <summary>The key's name in the interface's language, else the key.</summary>
        public string GetName(string key)
        {
            return Definitions.TryGetValue(key, out var definition) && definition.Name.Length > 0 ? definition.Name : key;
        }

        /// <summary>The key's name as a label: followed by a colon.</summary>
        public string GetLabel(string key)
        {
            string name = GetName(key);
            return name.EndsWith(":", StringComparison.Ordinal) ? name : name + ":";
        }

        /// <summary>The book's wording: the file's value, else the default of the language applied.</summary>
        public string GetStringsValue(string key)
        {
            return File?.GetValueString(key) ?? Definitions.GetDefaultValue(key);
        }

        /// <summary>One part of a value of parts separated by "||": 0 is the first.</summary>
        public string GetStringsValue(string key, int partNumber)
        {
            var parts = GetStringsValue(key).Split(new[] { "||" }, StringSplitOptions.None);
            return partNumber >= 0 && partNumber < parts.Length ? parts[partNumber] : string.Empty;
        }

        /// <summary>The value of the subkey of a strings group.</summary>
        public string GetStringsValue(string group, string subkey)
        {
            return GetStringsValue(PropertyKey.Combine(group, subkey));
        }

        public void AddDataList(string key, List<IPropertySourceListItem> list)
        {
            _dataLists[key] = list;
        }

        /// <summary>Adds a list that is made anew each time it is asked for.</summary>
        public void AddDataListFunction(string key, Func<List<IPropertySourceListItem>> function)
        {
            _dataListFunctions[key] = function;
        }

        public List<IPropertySourceListItem> GetDataList(string key)
        {
            if (_dataListFunctions.TryGetValue(key, out var function))
            {
                return function();
            }
            return _dataLists.TryGetValue(key, out var list) ? list : new List<IPropertySourceListItem>();
        }

        /// <summary>Marks a property whose value is in use (as a file being loaded) and must not be changed.</summary>
        public void AddResourceInUse(string key) => _resourcesInUse.Add(key);

        public void RemoveResourceInUse(string key) => _resourcesInUse.Remove(key);

        public bool IsResourceInUse(string key) => _resourcesInUse.Contains(key);

        /// <summary>A copy that shares the definitions, lists and file, but can be given its own.</summary>
        public PropertiesContext ShallowCopy() => (PropertiesContext)MemberwiseClone();
    }
}
