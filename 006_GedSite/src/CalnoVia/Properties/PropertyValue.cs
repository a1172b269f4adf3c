namespace CalnoVia.Properties
{
    /// <summary>
    /// A property's key and its new value; a handler may change the value before it is stored.
    /// </summary>
    public class PropertyValue
    {
        public PropertyValue(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }

        public string Value { get; set; }
    }
}
