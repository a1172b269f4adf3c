namespace PropertyKeys
{
  /// <summary>
  /// The P/E Item Breadcrumb stylsheet feature properties.
  /// </summary>
  static class PeItemBreadcrumb
  {
    /// <summary>
    /// The format to use to name the breadcrumbs.
    /// </summary>
    public const string Format = "pe-item-breadcrumb.format";

    /// <summary>
    /// A name format.
    /// </summary>
    public const string Format_Daboville = "daboville";

    /// <summary>
    /// A name format.
    /// </summary>
    public const string Format_DabovilleDash = "daboville-dash";

    /// <summary>
    /// A name format.
    /// </summary>
    public const string Format_Henry = "henry";

    /// <summary>
    /// A name format.
    /// </summary>
    public const string Format_HenryModified = "henry-modified";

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
    /// The format to use for the generation number.
    /// </summary>
    public const string GenerationFormat = "pe-item-breadcrumb.generation-format";

    /// <summary>
    /// A generation number format.
    /// </summary>
    public const string GenerationFormat_None = "none";

    /// <summary>
    /// A generation number format.
    /// </summary>
    public const string GenerationFormat_Alphabetic = "alphabetic";

    /// <summary>
    /// A generation number format.
    /// </summary>
    public const string GenerationFormat_Numeric = "numeric";

    /// <summary>
    /// The offset to add to the generation numbers.
    /// </summary>
    public const string GenerationOffset = "pe-item-breadcrumb.generation-offset";

    /// <summary>
    /// Whether to link the content to the page of the ancestor.
    /// </summary>
    public const string Linked = "pe-item-breadcrumb.linked";

    /// <summary>
    /// The output type to generate for the content.
    /// </summary>
    public const string OutputType = "pe-item-breadcrumb.output-type";

    /// <summary>
    /// An output type.
    /// </summary>
    public const string OutputType_Field = "field";

    /// <summary>
    /// An output type.
    /// </summary>
    public const string OutputType_Prefix = "prefix";
  }
}
