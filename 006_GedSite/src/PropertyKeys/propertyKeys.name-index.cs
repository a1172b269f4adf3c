namespace PropertyKeys
{
  /// <summary>
  /// The name index pageset feature properties.
  /// </summary>
  static class PagesetNameIndex
  {
    /// <summary>
    /// The content script.
    /// </summary>
    public const string ContentScript = "pageset-name-index.content-script";

    /// <summary>
    /// Additional content to add to the end of the body element.
    /// </summary>
    public const string ExtraContent = "pageset-name-index.extra-content";

    /// <summary>
    /// Additional CSS rule lines to add to the stylesheet section.
    /// </summary>
    public const string ExtraCss = "pageset-name-index.extra-css";

    /// <summary>
    /// Additional content to add to the head element.
    /// </summary>
    public const string ExtraHead = "pageset-name-index.extra-head";

    /// <summary>
    /// Additional Javascript lines to add to the Javascript section.
    /// </summary>
    public const string ExtraJavascript = "pageset-name-index.extra-javascript";

    /// <summary>
    /// The head script.
    /// </summary>
    public const string HeadScript = "pageset-name-index.head-script";

    /// <summary>
    /// Whether to override the additional content.
    /// </summary>
    public const string OverrideExtraContent = "pageset-name-index.override-extra-content";

    /// <summary>
    /// Whether to override the Additional CSS rule lines.
    /// </summary>
    public const string OverrideExtraCss = "pageset-name-index.override-extra-css";

    /// <summary>
    /// Whether to override the the additional content.
    /// </summary>
    public const string OverrideExtraHead = "pageset-name-index.override-extra-head";

    /// <summary>
    /// Whether to override the Additional Javascript lines.
    /// </summary>
    public const string OverrideExtraJavascript = "pageset-name-index.override-extra-javascript";
  }
}
