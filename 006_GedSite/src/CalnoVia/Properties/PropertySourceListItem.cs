/*
 * Holds one value-list choice: its key and its display name.
 */
namespace CalnoVia.Properties
{
    public class PropertySourceListItem : IPropertySourceListItem
    {
        public PropertySourceListItem(string key, string name)
        {
            Key = key;
            Name = name;
        }

        public string Key { get; }

        public string Name { get; }

        /// <summary>
        /// Its text form is the name, not the key.
        /// </summary>
        public override string ToString() => Name;
    }
}
