using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using CalnoVia.Utility;

namespace CalnoVia.Properties
{
    /// <summary>
    /// The definitions of all properties, read from properties.xml: a root element whose children,
    /// at any depth, are groups (g), properties (p, or enums with e children) and buttons (b).
    /// </summary>
    public class PropertyDefinitions
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        private readonly Dictionary<string, PropertyDefinition> _definitions = new Dictionary<string, PropertyDefinition>();
        private readonly Dictionary<string, PropertyDefinitionGroup> _groups = new Dictionary<string, PropertyDefinitionGroup>();
        private readonly List<Assembly> _assemblies = new List<Assembly>();

        public PropertyDefinitions()
        {
            Groups = new DictionaryMember<string, PropertyDefinitionGroup>(_groups);
        }

        public IDictionaryMember<string, PropertyDefinitionGroup> Groups { get; }

        /// <summary>Throws <see cref="KeyNotFoundException"/> for a key that has no definition.</summary>
        public PropertyDefinition this[string key]
        {
            get
            {
                if (!_definitions.TryGetValue(key, out var definition))
                {
                    throw new KeyNotFoundException($"No property definition for '{key}'");
                }
                return definition;
            }
        }

        public bool TryGetValue(string key, out PropertyDefinition definition) => _definitions.TryGetValue(key, out definition);

        /// <summary>Returns the definition, else null.</summary>
        public PropertyDefinition GetProperty(string key) => _definitions.TryGetValue(key, out var definition) ? definition : null;

        /// <summary>Returns the group, else null.</summary>
        public PropertyDefinitionGroup GetGroup(string key) => _groups.TryGetValue(key, out var group) ? group : null;

        public List<string> KeysToList() => _definitions.Keys.ToList();

        /// <summary>Returns the definition's default value, else an empty string.</summary>
        public string GetDefaultValue(string key) => _definitions.TryGetValue(key, out var definition) ? definition.DefaultValue : string.Empty;

        /// <summary>Adds an assembly in which the handler classes that the definitions name are looked for.</summary>
        public void AddAssembly(Assembly assembly)
        {
            if (!_assemblies.Contains(assembly))
            {
                _assemblies.Add(assembly);
            }
        }

        /// <summary>
        /// Makes an instance of a handler class named in the definitions (a full name), looked for in
        /// the added assemblies, then in all loaded ones.
        /// </summary>
        public object CreateHandler(string className, params object[] arguments)
        {
            Type type = _assemblies.Concat(AppDomain.CurrentDomain.GetAssemblies())
                .Select(assembly => assembly.GetType(className, false))
                .FirstOrDefault(t => t != null)
                ?? throw new TypeLoadException($"Handler class '{className}' not found");
            return Activator.CreateInstance(type, arguments);
        }

        public void Load(string filePath)
        {
            log.Info("Loading property definitions '{0}'", filePath);
            var document = new XmlDocument();
            document.Load(filePath);

            var elements = document.DocumentElement.SelectNodes("//*[@k][not(self::e)]").Cast<XmlElement>().ToList();
            // Full definitions first, so that a bare reference finds the definition wherever it stands.
            foreach (XmlElement element in elements.Where(e => e.Attributes.Count > 1 || e.HasChildNodes || e.Name != "p"))
            {
                Define(element);
            }
            foreach (XmlElement element in elements)
            {
                string key = element.GetAttribute("k");
                if (!_definitions.ContainsKey(key))
                {
                    Define(element);
                }
                if (element.ParentNode is XmlElement parent && _groups.TryGetValue(parent.GetAttribute("k"), out var group))
                {
                    group.AddProperty(_definitions[key]);
                }
            }
        }

        internal void ResetNames()
        {
            foreach (var definition in _definitions.Values)
            {
                definition.ResetName();
            }
        }

        internal void ResetDefaultValues()
        {
            foreach (var definition in _definitions.Values)
            {
                definition.ResetDefaultValue();
            }
        }

        /// <summary>Returns the definition, making a plain one for a key that has none.</summary>
        internal PropertyDefinition GetOrAdd(string key)
        {
            if (!_definitions.TryGetValue(key, out var definition))
            {
                _definitions[key] = definition = new PropertyDefinition(key);
            }
            return definition;
        }

        private void Define(XmlElement element)
        {
            string key = element.GetAttribute("k");
            PropertyDefinition definition;
            switch (element.Name)
            {
                case "g":
                    var group = new PropertyDefinitionGroup(key);
                    _groups[key] = group;
                    definition = group;
                    break;
                case "b":
                    definition = new PropertyDefinitionButton(key);
                    break;
                default:
                    definition = element.GetAttribute("t") == "enum" ? new PropertyDefinitionEnum(key) : new PropertyDefinition(key);
                    break;
            }
            definition.Load(element);
            _definitions[key] = definition;
        }
    }
}
