namespace PropertyKeys
{
  /// <summary>
  /// The Attribute P/E Item stylesheet feature properties.
  /// </summary>
  static class PeItemAttribute
  {
    /// <summary>
    /// The prefix text to show preceding the attribute value.
    /// </summary>
    public const string Label = "pe-item-attribute.label";

    /// <summary>
    /// The attribute name to use.
    /// </summary>
    public const string Name = "pe-item-attribute.name";

    /// <summary>
    /// Whether to output the attribute value.
    /// </summary>
    public const string ShowValue = "pe-item-attribute.show-value";

    /// <summary>
    /// The attribute text to use.
    /// </summary>
    public const string Text = "pe-item-attribute.text";
  }
}
