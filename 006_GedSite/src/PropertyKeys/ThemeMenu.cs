namespace PropertyKeys {
    static class ThemeMenu {
	    /// <summary>
	    /// Key for ThemeMenu.ItemAccentColor
	    /// </summary>
	    public const string ItemAccentColor = "theme-menu.item-accent-color";

	    /// <summary>
	    /// Key for ThemeMenu.ItemAccentRolloverColor
	    /// </summary>
	    public const string ItemAccentRolloverColor = "theme-menu.item-accent-rollover-color";

	    /// <summary>
	    /// Key for ThemeMenu.ItemBackgroundColor
	    /// </summary>
	    public const string ItemBackgroundColor = "theme-menu.item-background-color";

	    /// <summary>
	    /// Key for ThemeMenu.ItemBackgroundDisabledColor
	    /// </summary>
	    public const string ItemBackgroundDisabledColor = "theme-menu.item-background-disabled-color";

	    /// <summary>
	    /// Key for ThemeMenu.ItemBackgroundRolloverColor
	    /// </summary>
	    public const string ItemBackgroundRolloverColor = "theme-menu.item-background-rollover-color";

	    /// <summary>
	    /// Key for ThemeMenu.ItemBorderColor
	    /// </summary>
	    public const string ItemBorderColor = "theme-menu.item-border-color";

	    /// <summary>
	    /// Key for ThemeMenu.ItemBorderDisabledColor
	    /// </summary>
	    public const string ItemBorderDisabledColor = "theme-menu.item-border-disabled-color";

	    /// <summary>
	    /// Key for ThemeMenu.ItemBorderRolloverColor
	    /// </summary>
	    public const string ItemBorderRolloverColor = "theme-menu.item-border-rollover-color";

	    /// <summary>
	    /// Key for ThemeMenu.ItemTextColor
	    /// </summary>
	    public const string ItemTextColor = "theme-menu.item-text-color";

	    /// <summary>
	    /// Key for ThemeMenu.ItemTextDisabledColor
	    /// </summary>
	    public const string ItemTextDisabledColor = "theme-menu.item-text-disabled-color";

	    /// <summary>
	    /// Key for ThemeMenu.ItemTextRolloverColor
	    /// </summary>
	    public const string ItemTextRolloverColor = "theme-menu.item-text-rollover-color";

	    /// <summary>
	    /// Key for ThemeMenu.MenuBackgroundColor
	    /// </summary>
	    public const string MenuBackgroundColor = "theme-menu.menu-background-color";

	    /// <summary>
	    /// Key for ThemeMenu.MenuBorderColor
	    /// </summary>
	    public const string MenuBorderColor = "theme-menu.menu-border-color";

	    /// <summary>
	    /// Key for ThemeMenu.SubitemBackgroundColor
	    /// </summary>
	    public const string SubitemBackgroundColor = "theme-menu.subitem-background-color";

	    /// <summary>
	    /// Key for ThemeMenu.SubitemBackgroundDisabledColor
	    /// </summary>
	    public const string SubitemBackgroundDisabledColor = "theme-menu.subitem-background-disabled-color";

	    /// <summary>
	    /// Key for ThemeMenu.SubitemBackgroundRolloverColor
	    /// </summary>
	    public const string SubitemBackgroundRolloverColor = "theme-menu.subitem-background-rollover-color";

	    /// <summary>
	    /// Key for ThemeMenu.SubitemBorderColor
	    /// </summary>
	    public const string SubitemBorderColor = "theme-menu.subitem-border-color";

	    /// <summary>
	    /// Key for ThemeMenu.SubitemBorderDisabledColor
	    /// </summary>
	    public const string SubitemBorderDisabledColor = "theme-menu.subitem-border-disabled-color";

	    /// <summary>
	    /// Key for ThemeMenu.SubitemTextColor
	    /// </summary>
	    public const string SubitemTextColor = "theme-menu.subitem-text-color";

	    /// <summary>
	    /// Key for ThemeMenu.SubitemTextDisabledColor
	    /// </summary>
	    public const string SubitemTextDisabledColor = "theme-menu.subitem-text-disabled-color";

	    /// <summary>
	    /// Key for ThemeMenu.SubitemTextRolloverColor
	    /// </summary>
	    public const string SubitemTextRolloverColor = "theme-menu.subitem-text-rollover-color";

    }
}
