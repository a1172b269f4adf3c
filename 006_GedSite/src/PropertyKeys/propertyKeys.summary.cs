namespace PropertyKeys
{
  /// <summary>
  /// The P/E Item Summary stylsheet feature properties.
  /// </summary>
  static class PeItemSummary
  {
    /// <summary>
    /// Whether to include the gender.
    /// </summary>
    public const string Gender = "pe-item-summary.gender";

    /// <summary>
    /// Whether to include the ID.
    /// </summary>
    public const string Id = "pe-item-summary.id";

    /// <summary>
    /// Whether to include the lifespan.
    /// </summary>
    public const string Lifespan = "pe-item-summary.lifespan";

    /// <summary>
    /// Whether to include the living indicator.
    /// </summary>
    public const string Living = "pe-item-summary.living";
  }
}
