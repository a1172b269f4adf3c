namespace PropertyKeys
{
  /// <summary>
  /// The UI preferences properties.
  /// </summary>
  static class Preferences
  {
    /// <summary>
    /// Default HTML/Text editor.
    /// </summary>
    public const string DefaultHtmlEditor = "preferences.default-html-editor";

    /// <summary>
    /// HTML editor.
    /// </summary>
    public const string DefaultHtmlEditor_Html = "html";

    /// <summary>
    /// Text editor.
    /// </summary>
    public const string DefaultHtmlEditor_Text = "text";
    
    /// <summary>
    /// Show list items as tooltips in menus.
    /// </summary>
    public const string ShowListItemTooltips = "preferences.show-list-item-tooltips";

    /// <summary>
    /// Check for software upgrades at program start-up.
    /// </summary>
    public const string UpgradeQueryPeriod = "preferences.upgrade-query-period";

    /// <summary>
    /// A period value.
    /// </summary>
    public const string UpgradeQueryPeriod_Never = "never";
    /// <summary>
    /// A period value.
    /// </summary>
    public const string UpgradeQueryPeriod_PerSession = "per-session";
    /// <summary>
    /// A period value.
    /// </summary>
    public const string UpgradeQueryPeriod_PerDay = "per-day";
    /// <summary>
    /// A period value.
    /// </summary>
    public const string UpgradeQueryPeriod_PerWeek = "per-week";
    /// <summary>
    /// A period value.
    /// </summary>
    public const string UpgradeQueryPeriod_PerMonth = "per-month";
  }
}
