namespace PropertyKeys
{
  /// <summary>
  /// The Family Explorer P/E Item stylesheet feature properties.
  /// </summary>
  static class PeItemFamilyExplorer
  {
    /// <summary>
    /// The format to use to output the explorer.
    /// </summary>
    public const string Format = "pe-item-family-explorer.format";

    /// <summary>
    /// A format.
    /// </summary>
    public const string Format_Icon = "icon";

    /// <summary>
    /// A format.
    /// </summary>
    public const string Format_Text = "text";

    /// <summary>
    /// A format.
    /// </summary>
    public const string Format_IconAndText = "icon-and-text";

    /// <summary>
    /// The name display format to use for linked images.
    /// </summary>
    public const string NameFormat = "pe-item-family-explorer.name-format";

    /// <summary>
    /// A name format.
    /// </summary>
    public const string NameFormat_GivenNameFirst = "given-name-first";

    /// <summary>
    /// A name format.
    /// </summary>
    public const string NameFormat_SurnameFirst = "surname-first";
  }
}
