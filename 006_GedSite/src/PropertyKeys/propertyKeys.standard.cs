namespace PropertyKeys
{
  /// <summary>
  /// The standard pageset feature properties.
  /// </summary>
  static class PagesetStandard
  {
    /// <summary>
    /// The content script.
    /// </summary>
    public const string ContentScript = "pageset-standard.content-script";

    /// <summary>
    /// Additional content to add to the end of the body element.
    /// </summary>
    public const string ExtraContent = "pageset-standard.extra-content";

    /// <summary>
    /// Additional CSS rule lines to add to the stylesheet section.
    /// </summary>
    public const string ExtraCss = "pageset-standard.extra-css";

    /// <summary>
    /// Additional content to add to the head element.
    /// </summary>
    public const string ExtraHead = "pageset-standard.extra-head";

    /// <summary>
    /// Additional Javascript lines to add to the Javascript section.
    /// </summary>
    public const string ExtraJavascript = "pageset-standard.extra-javascript";

    /// <summary>
    /// The head script.
    /// </summary>
    public const string HeadScript = "pageset-standard.head-script";

    /// <summary>
    /// Whether to override the additional content.
    /// </summary>
    public const string OverrideExtraContent = "pageset-standard.override-extra-content";

    /// <summary>
    /// Whether to override the Additional CSS rule lines.
    /// </summary>
    public const string OverrideExtraCss = "pageset-standard.override-extra-css";

    /// <summary>
    /// Whether to override the the additional content.
    /// </summary>
    public const string OverrideExtraHead = "pageset-standard.override-extra-head";

    /// <summary>
    /// Whether to override the Additional Javascript lines.
    /// </summary>
    public const string OverrideExtraJavascript = "pageset-standard.override-extra-javascript";
  }
}
