namespace CalnoVia.Properties
{
    /// <summary>
    /// A button in the panel: &lt;b k="key" n="caption" handler="IPropertyButtonHandler class"/&gt;.
    /// </summary>
    public class PropertyDefinitionButton : PropertyDefinition
    {
        public PropertyDefinitionButton(string key)
            : base(key)
        {
        }
    }
}
