namespace PropertyKeys {
    static class ThemeHeadingText {
	    /// <summary>
	    /// Key for ThemeHeadingText.FontFamily
	    /// </summary>
	    public const string FontFamily = "theme-heading-text.font-family";

	    /// <summary>
	    /// Key for ThemeHeadingText.FontStyle
	    /// </summary>
	    public const string FontStyle = "theme-heading-text.font-style";

	    /// <summary>
	    /// Key for ThemeHeadingText.FontWeight
	    /// </summary>
	    public const string FontWeight = "theme-heading-text.font-weight";

	    /// <summary>
	    /// Key for ThemeHeadingText.TextAlign
	    /// </summary>
	    public const string TextAlign = "theme-heading-text.text-align";

	    /// <summary>
	    /// Key for ThemeHeadingText.TextDecoration
	    /// </summary>
	    public const string TextDecoration = "theme-heading-text.text-decoration";

    }
}
