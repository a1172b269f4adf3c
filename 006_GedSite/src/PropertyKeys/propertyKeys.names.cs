namespace PropertyKeys
{
  /// <summary>
  /// The names pageset feature properties.
  /// </summary>
  static class PagesetNames
  {
    /// <summary>
    /// The content script.
    /// </summary>
    public const string ContentScript = "pageset-names.content-script";

    /// <summary>
    /// Additional content to add to the end of the body element.
    /// </summary>
    public const string ExtraContent = "pageset-names.extra-content";

    /// <summary>
    /// Additional CSS rule lines to add to the stylesheet section.
    /// </summary>
    public const string ExtraCss = "pageset-names.extra-css";

    /// <summary>
    /// Additional content to add to the head element.
    /// </summary>
    public const string ExtraHead = "pageset-names.extra-head";

    /// <summary>
    /// Additional Javascript lines to add to the Javascript section.
    /// </summary>
    public const string ExtraJavascript = "pageset-names.extra-javascript";

    /// <summary>
    /// The head script.
    /// </summary>
    public const string HeadScript = "pageset-names.head-script";

    /// <summary>
    /// Whether to override the additional content.
    /// </summary>
    public const string OverrideExtraContent = "pageset-names.override-extra-content";

    /// <summary>
    /// Whether to override the Additional CSS rule lines.
    /// </summary>
    public const string OverrideExtraCss = "pageset-names.override-extra-css";

    /// <summary>
    /// Whether to override the the additional content.
    /// </summary>
    public const string OverrideExtraHead = "pageset-names.override-extra-head";

    /// <summary>
    /// Whether to override the Additional Javascript lines.
    /// </summary>
    public const string OverrideExtraJavascript = "pageset-names.override-extra-javascript";
  }
}
