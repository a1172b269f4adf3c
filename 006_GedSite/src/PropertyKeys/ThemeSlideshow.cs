namespace PropertyKeys {
    static class ThemeSlideshow {
	    /// <summary>
	    /// Key for ThemeSlideshow.ActiveThumbBorderColor
	    /// </summary>
	    public const string ActiveThumbBorderColor = "theme-slideshow.active-thumb-border-color";

	    /// <summary>
	    /// Key for ThemeSlideshow.BackgroundColor
	    /// </summary>
	    public const string BackgroundColor = "theme-slideshow.background-color";

	    /// <summary>
	    /// Key for ThemeSlideshow.BorderColor
	    /// </summary>
	    public const string BorderColor = "theme-slideshow.border-color";

	    /// <summary>
	    /// Key for ThemeSlideshow.ControlColor
	    /// </summary>
	    public const string ControlColor = "theme-slideshow.control-color";

	    /// <summary>
	    /// Key for ThemeSlideshow.ControlHoverColor
	    /// </summary>
	    public const string ControlHoverColor = "theme-slideshow.control-hover-color";

	    /// <summary>
	    /// Key for ThemeSlideshow.TextColor
	    /// </summary>
	    public const string TextColor = "theme-slideshow.text-color";

	    /// <summary>
	    /// Key for ThemeSlideshow.ThumbBorderColor
	    /// </summary>
	    public const string ThumbBorderColor = "theme-slideshow.thumb-border-color";

    }
}
