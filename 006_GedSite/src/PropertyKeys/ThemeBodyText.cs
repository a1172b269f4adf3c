namespace PropertyKeys {
    static class ThemeBodyText {
	    /// <summary>
	    /// Key for ThemeBodyText.FontFamily
	    /// </summary>
	    public const string FontFamily = "theme-body-text.font-family";

	    /// <summary>
	    /// Key for ThemeBodyText.FontStyle
	    /// </summary>
	    public const string FontStyle = "theme-body-text.font-style";

	    /// <summary>
	    /// Key for ThemeBodyText.FontWeight
	    /// </summary>
	    public const string FontWeight = "theme-body-text.font-weight";

	    /// <summary>
	    /// Key for ThemeBodyText.TextAlign
	    /// </summary>
	    public const string TextAlign = "theme-body-text.text-align";

	    /// <summary>
	    /// Key for ThemeBodyText.TextDecoration
	    /// </summary>
	    public const string TextDecoration = "theme-body-text.text-decoration";

    }
}
