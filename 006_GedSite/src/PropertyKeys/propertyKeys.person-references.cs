namespace PropertyKeys
{
  /// <summary>
  /// The Person References P/E Item stylesheet feature properties.
  /// </summary>
  static class PeItemPersonReferences
  {
    /// <summary>
    /// Whether to show the chart portion.
    /// </summary>
    public const string Chart = "pe-item-person-references.chart";

    /// <summary>
    /// Whether to show link text.
    /// </summary>
    public const string Link = "pe-item-person-references.link";

    /// <summary>
    /// Whether to show the list portion.
    /// </summary>
    public const string List = "pe-item-person-references.list";

    /// <summary>
    /// The person reference types to include.
    /// </summary>
    public const string TypeSelections = "pe-item-person-references.type-selections";
  }
}
