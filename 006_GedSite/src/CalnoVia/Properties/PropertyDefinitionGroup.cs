using System.Collections.Generic;

namespace CalnoVia.Properties
{
    /// <summary>
    /// A group of properties (a page of the panel, or an item of a list):
    /// &lt;g k="key" n="name" c="classes" handler="dialog handler class"&gt; with its members as children.
    /// A member defined in another group is named by a bare &lt;p k="key"/&gt;.
    /// </summary>
    public class PropertyDefinitionGroup : PropertyDefinition
    {
        private readonly Dictionary<string, PropertyDefinition> _properties = new Dictionary<string, PropertyDefinition>();

        public PropertyDefinitionGroup(string key)
            : base(key)
        {
            Properties = new DictionaryMember<string, PropertyDefinition>(_properties);
        }

        /// <summary>The members, in the order of the definitions file.</summary>
        public IDictionaryMember<string, PropertyDefinition> Properties { get; }

        public bool HasProperty(string key) => _properties.ContainsKey(key);

        internal void AddProperty(PropertyDefinition definition) => _properties[definition.Key] = definition;
    }
}
