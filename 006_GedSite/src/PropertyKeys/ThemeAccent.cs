namespace PropertyKeys {
    static class ThemeAccent {
	    /// <summary>
	    /// Key for ThemeAccent.Ac1BackgroundColor
	    /// </summary>
	    public const string Ac1BackgroundColor = "theme-accent.ac1-background-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac1BorderColor
	    /// </summary>
	    public const string Ac1BorderColor = "theme-accent.ac1-border-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac1TextColor
	    /// </summary>
	    public const string Ac1TextColor = "theme-accent.ac1-text-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac10BackgroundColor
	    /// </summary>
	    public const string Ac10BackgroundColor = "theme-accent.ac10-background-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac10BorderColor
	    /// </summary>
	    public const string Ac10BorderColor = "theme-accent.ac10-border-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac10TextColor
	    /// </summary>
	    public const string Ac10TextColor = "theme-accent.ac10-text-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac2BackgroundColor
	    /// </summary>
	    public const string Ac2BackgroundColor = "theme-accent.ac2-background-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac2BorderColor
	    /// </summary>
	    public const string Ac2BorderColor = "theme-accent.ac2-border-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac2TextColor
	    /// </summary>
	    public const string Ac2TextColor = "theme-accent.ac2-text-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac3BackgroundColor
	    /// </summary>
	    public const string Ac3BackgroundColor = "theme-accent.ac3-background-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac3BorderColor
	    /// </summary>
	    public const string Ac3BorderColor = "theme-accent.ac3-border-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac3TextColor
	    /// </summary>
	    public const string Ac3TextColor = "theme-accent.ac3-text-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac4BackgroundColor
	    /// </summary>
	    public const string Ac4BackgroundColor = "theme-accent.ac4-background-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac4BorderColor
	    /// </summary>
	    public const string Ac4BorderColor = "theme-accent.ac4-border-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac4TextColor
	    /// </summary>
	    public const string Ac4TextColor = "theme-accent.ac4-text-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac5BackgroundColor
	    /// </summary>
	    public const string Ac5BackgroundColor = "theme-accent.ac5-background-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac5BorderColor
	    /// </summary>
	    public const string Ac5BorderColor = "theme-accent.ac5-border-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac5TextColor
	    /// </summary>
	    public const string Ac5TextColor = "theme-accent.ac5-text-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac6BackgroundColor
	    /// </summary>
	    public const string Ac6BackgroundColor = "theme-accent.ac6-background-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac6BorderColor
	    /// </summary>
	    public const string Ac6BorderColor = "theme-accent.ac6-border-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac6TextColor
	    /// </summary>
	    public const string Ac6TextColor = "theme-accent.ac6-text-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac7BackgroundColor
	    /// </summary>
	    public const string Ac7BackgroundColor = "theme-accent.ac7-background-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac7BorderColor
	    /// </summary>
	    public const string Ac7BorderColor = "theme-accent.ac7-border-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac7TextColor
	    /// </summary>
	    public const string Ac7TextColor = "theme-accent.ac7-text-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac8BackgroundColor
	    /// </summary>
	    public const string Ac8BackgroundColor = "theme-accent.ac8-background-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac8BorderColor
	    /// </summary>
	    public const string Ac8BorderColor = "theme-accent.ac8-border-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac8TextColor
	    /// </summary>
	    public const string Ac8TextColor = "theme-accent.ac8-text-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac9BackgroundColor
	    /// </summary>
	    public const string Ac9BackgroundColor = "theme-accent.ac9-background-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac9BorderColor
	    /// </summary>
	    public const string Ac9BorderColor = "theme-accent.ac9-border-color";

	    /// <summary>
	    /// Key for ThemeAccent.Ac9TextColor
	    /// </summary>
	    public const string Ac9TextColor = "theme-accent.ac9-text-color";

    }
}
