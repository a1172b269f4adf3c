namespace PropertyKeys
{
  /// <summary>
  /// The Relationships P/E Item stylesheet feature properties.
  /// </summary>
  static class PeItemRelationships
  {
    /// <summary>
    /// The template for a distant relation message.
    /// </summary>
    public const string DistantRelationTemplate = "pe-item-relationships.distant-relation-template";

    /// <summary>
    /// Whether to include spouse relationships.
    /// </summary>
    public const string IncludePartnerRelations = "pe-item-relationships.include-partner-relations";

    /// <summary>
    /// Whether to include spouse relationships.
    /// </summary>
    public const string IncludeTargetPartnerRelations = "pe-item-relationships.include-target-partner-relations";

    /// <summary>
    /// The template for a not related message.
    /// </summary>
    public const string NotRelatedTemplate = "pe-item-relationships.not-related-template";
  }
}
