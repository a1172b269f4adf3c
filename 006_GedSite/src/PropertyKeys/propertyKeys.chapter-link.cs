namespace PropertyKeys
{
  /// <summary>
  /// The Chapter Link P/E Item stylesheet feature properties.
  /// </summary>
  static class PeItemChapterLink
  {
    /// <summary>
    /// The chapter to link to.
    /// </summary>
    public const string Chapter = "pe-item-chapter-link.chapter";

    /// <summary>
    /// The link text to use.
    /// </summary>
    public const string LinkText = "pe-item-chapter-link.link-text";

    /// <summary>
    /// The output type to generate for the content.
    /// </summary>
    public const string OutputType = "pe-item-chapter-link.output-type";

    /// <summary>
    /// An output type.
    /// </summary>
    public const string OutputType_Field = "field";

    /// <summary>
    /// An output type.
    /// </summary>
    public const string OutputType_Text = "text";

    /// <summary>
    /// The prefix to use when the chapter is not defined.
    /// </summary>
    public const string Prefix = "pe-item-chapter-link.prefix";
  }
}
