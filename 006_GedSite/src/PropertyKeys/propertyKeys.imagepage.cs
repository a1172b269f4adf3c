namespace PropertyKeys
{
  /// <summary>
  /// The imagepage pageset feature properties.
  /// </summary>
  static class PagesetImagepage
  {
    /// <summary>
    /// The content script.
    /// </summary>
    public const string ContentScript = "pageset-imagepage.content-script";

    /// <summary>
    /// Additional content to add to the end of the body element.
    /// </summary>
    public const string ExtraContent = "pageset-imagepage.extra-content";

    /// <summary>
    /// Additional CSS rule lines to add to the stylesheet section.
    /// </summary>
    public const string ExtraCss = "pageset-imagepage.extra-css";

    /// <summary>
    /// Additional content to add to the head element.
    /// </summary>
    public const string ExtraHead = "pageset-imagepage.extra-head";

    /// <summary>
    /// Additional Javascript lines to add to the Javascript section.
    /// </summary>
    public const string ExtraJavascript = "pageset-imagepage.extra-javascript";

    /// <summary>
    /// The head script.
    /// </summary>
    public const string HeadScript = "pageset-imagepage.head-script";

    /// <summary>
    /// Whether to override the additional content.
    /// </summary>
    public const string OverrideExtraContent = "pageset-imagepage.override-extra-content";

    /// <summary>
    /// Whether to override the Additional CSS rule lines.
    /// </summary>
    public const string OverrideExtraCss = "pageset-imagepage.override-extra-css";

    /// <summary>
    /// Whether to override the the additional content.
    /// </summary>
    public const string OverrideExtraHead = "pageset-imagepage.override-extra-head";

    /// <summary>
    /// Whether to override the Additional Javascript lines.
    /// </summary>
    public const string OverrideExtraJavascript = "pageset-imagepage.override-extra-javascript";
  }
}
