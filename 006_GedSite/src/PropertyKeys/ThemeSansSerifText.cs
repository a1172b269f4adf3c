namespace PropertyKeys {
    static class ThemeSansSerifText {
	    /// <summary>
	    /// Key for ThemeSansSerifText.FontFamily
	    /// </summary>
	    public const string FontFamily = "theme-sans-serif-text.font-family";

	    /// <summary>
	    /// Key for ThemeSansSerifText.FontStyle
	    /// </summary>
	    public const string FontStyle = "theme-sans-serif-text.font-style";

	    /// <summary>
	    /// Key for ThemeSansSerifText.FontWeight
	    /// </summary>
	    public const string FontWeight = "theme-sans-serif-text.font-weight";

	    /// <summary>
	    /// Key for ThemeSansSerifText.TextAlign
	    /// </summary>
	    public const string TextAlign = "theme-sans-serif-text.text-align";

	    /// <summary>
	    /// Key for ThemeSansSerifText.TextDecoration
	    /// </summary>
	    public const string TextDecoration = "theme-sans-serif-text.text-decoration";

    }
}
