namespace CalnoVia.Properties
{
    /// <summary>
    /// Marks the class that a button property names, made with (PropertiesContext, PropertyDefinitionButton).
    /// It declares either <c>void Click(object sender)</c> or <c>Task ClickAsync(object sender)</c>.
    /// </summary>
    public interface IPropertyButtonHandler
    {
    }
}
