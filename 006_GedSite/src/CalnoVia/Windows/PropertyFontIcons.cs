using CalnoVia.Properties;

namespace CalnoVia.Windows
{
    /// <summary>
    /// The icons that the property controls draw with the text font, set up once for the
    /// program's properties at its start.
    /// </summary>
    public static class PropertyFontIcons
    {
        /// <summary>The properties the icons are for.</summary>
        public static PropertiesContext PropertiesContext { get; private set; }

        public static void Initialize(PropertiesContext propertiesContext)
        {
            PropertiesContext = propertiesContext;
        }
    }
}
