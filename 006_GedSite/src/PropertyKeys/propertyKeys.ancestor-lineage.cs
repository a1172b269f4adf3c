namespace PropertyKeys
{
  /// <summary>
  /// The P/E Item Ancestor-Lineage stylsheet feature properties.
  /// </summary>
  static class PeItemAncestorLineage
  {
    /// <summary>
    /// The nomenclature to use to name the person.
    /// </summary>
    public const string Format = "pe-item-ancestor-lineage.format";

    /// <summary>
    /// A name format.
    /// </summary>
    public const string Format_Ahnentafel = "ahnentafel";

    /// <summary>
    /// A name format.
    /// </summary>
    public const string Format_NameFull = "name-full";

    /// <summary>
    /// A name format.
    /// </summary>
    public const string Format_NameFirst = "name-first";

    /// <summary>
    /// A name format.
    /// </summary>
    public const string Format_NameFirstSurname = "name-first-surname";

    /// <summary>
    /// Whether to link the content to the page of the ancestor.
    /// </summary>
    public const string Linked = "pe-item-ancestor-lineage.linked";

    /// <summary>
    /// The output type to generate for the content.
    /// </summary>
    public const string OutputType = "pe-item-ancestor-lineage.output-type";
  }
}
