namespace PropertyKeys
{
  /// <summary>
  /// The P/E Item Ethnicity stylesheet feature properties.
  /// </summary>
  static class PeItemEthnicity
  {
    /// <summary>
    /// The custom event or fact to search for.
    /// </summary>
    public const string Tag = "pe-item-ethnicity.tag";

    /// <summary>
    /// Whether to add an item for unknown ethnicities.
    /// </summary>
    public const string UnknownEthnicity = "pe-item-ethnicity.unknown-ethnicity";
  }
}
