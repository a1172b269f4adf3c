namespace PropertyKeys
{
  /// <summary>
  /// The sourcepage pageset feature properties.
  /// </summary>
  static class PagesetSourcepage
  {
    /// <summary>
    /// The content script.
    /// </summary>
    public const string ContentScript = "pageset-sourcepage.content-script";

    /// <summary>
    /// Additional content to add to the end of the body element.
    /// </summary>
    public const string ExtraContent = "pageset-sourcepage.extra-content";

    /// <summary>
    /// Additional CSS rule lines to add to the stylesheet section.
    /// </summary>
    public const string ExtraCss = "pageset-sourcepage.extra-css";

    /// <summary>
    /// Additional content to add to the head element.
    /// </summary>
    public const string ExtraHead = "pageset-sourcepage.extra-head";

    /// <summary>
    /// Additional Javascript lines to add to the Javascript section.
    /// </summary>
    public const string ExtraJavascript = "pageset-sourcepage.extra-javascript";

    /// <summary>
    /// The head script.
    /// </summary>
    public const string HeadScript = "pageset-sourcepage.head-script";

    /// <summary>
    /// Whether to override the additional content.
    /// </summary>
    public const string OverrideExtraContent = "pageset-sourcepage.override-extra-content";

    /// <summary>
    /// Whether to override the Additional CSS rule lines.
    /// </summary>
    public const string OverrideExtraCss = "pageset-sourcepage.override-extra-css";

    /// <summary>
    /// Whether to override the the additional content.
    /// </summary>
    public const string OverrideExtraHead = "pageset-sourcepage.override-extra-head";

    /// <summary>
    /// Whether to override the Additional Javascript lines.
    /// </summary>
    public const string OverrideExtraJavascript = "pageset-sourcepage.override-extra-javascript";
  }
}
