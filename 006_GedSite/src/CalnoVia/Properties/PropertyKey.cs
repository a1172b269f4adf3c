namespace CalnoVia.Properties
{
    /// <summary>
    /// A property key is "group.subkey": the group it belongs to, a dot, and its name in the group.
    /// </summary>
    public class PropertyKey
    {
        public PropertyKey(string key)
        {
            int dot = key.IndexOf('.');
            Group = dot < 0 ? string.Empty : key.Substring(0, dot);
            Subkey = key.Substring(dot + 1);
        }

        public string Group { get; }

        public string Subkey { get; }

        public static string Combine(string group, string subkey) => group + "." + subkey;

        public static string Combine(string group, string prefix, string subkey) => group + "." + prefix + subkey;
    }
}
