namespace PropertyKeys
{
  /// <summary>
  /// The Person Exhibits P/E Item stylesheet feature properties.
  /// </summary>
  static class PeItemPersonExhibits
  {
    /// <summary>
    /// The Cascading Style Sheet float setting.
    /// </summary>
    public const string Float = "pe-item-person-exhibits.float";

    /// <summary>
    /// The heading to use for the section.
    /// </summary>
    public const string Primary = "pe-item-person-exhibits.primary";

    /// <summary>
    /// Whether to show the heading for the section.
    /// </summary>
    public const string ShowTitle = "pe-item-person-exhibits.show-title";
  }
}
