namespace PropertyKeys {
    static class ThemeBackcolor {
	    /// <summary>
	    /// Key for ThemeBackcolor.ActiveColor
	    /// </summary>
	    public const string ActiveColor = "theme-backcolor.active-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.BorderColor
	    /// </summary>
	    public const string BorderColor = "theme-backcolor.border-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.ButtonBackgroundColor
	    /// </summary>
	    public const string ButtonBackgroundColor = "theme-backcolor.button-background-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.ButtonBackgroundHoverColor
	    /// </summary>
	    public const string ButtonBackgroundHoverColor = "theme-backcolor.button-background-hover-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.ButtonTextColor
	    /// </summary>
	    public const string ButtonTextColor = "theme-backcolor.button-text-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.ButtonTextHoverColor
	    /// </summary>
	    public const string ButtonTextHoverColor = "theme-backcolor.button-text-hover-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.ContainerBackgroundColor
	    /// </summary>
	    public const string ContainerBackgroundColor = "theme-backcolor.container-background-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.ContainerBackgroundImage
	    /// </summary>
	    public const string ContainerBackgroundImage = "theme-backcolor.container-background-image";

	    /// <summary>
	    /// Key for ThemeBackcolor.ContentBackgroundColor
	    /// </summary>
	    public const string ContentBackgroundColor = "theme-backcolor.content-background-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.ContentBackgroundImage
	    /// </summary>
	    public const string ContentBackgroundImage = "theme-backcolor.content-background-image";

	    /// <summary>
	    /// Key for ThemeBackcolor.ExtraBackgroundColor
	    /// </summary>
	    public const string ExtraBackgroundColor = "theme-backcolor.extra-background-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.ExtraBackgroundImage
	    /// </summary>
	    public const string ExtraBackgroundImage = "theme-backcolor.extra-background-image";

	    /// <summary>
	    /// Key for ThemeBackcolor.FooterBackgroundColor
	    /// </summary>
	    public const string FooterBackgroundColor = "theme-backcolor.footer-background-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.FooterBackgroundImage
	    /// </summary>
	    public const string FooterBackgroundImage = "theme-backcolor.footer-background-image";

	    /// <summary>
	    /// Key for ThemeBackcolor.HeaderBackgroundColor
	    /// </summary>
	    public const string HeaderBackgroundColor = "theme-backcolor.header-background-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.HeaderBackgroundImage
	    /// </summary>
	    public const string HeaderBackgroundImage = "theme-backcolor.header-background-image";

	    /// <summary>
	    /// Key for ThemeBackcolor.HeadingTextColor
	    /// </summary>
	    public const string HeadingTextColor = "theme-backcolor.heading-text-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.HighlightBackgroundColor
	    /// </summary>
	    public const string HighlightBackgroundColor = "theme-backcolor.highlight-background-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.HoverColor
	    /// </summary>
	    public const string HoverColor = "theme-backcolor.hover-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.ImageContainerBackgroundColor
	    /// </summary>
	    public const string ImageContainerBackgroundColor = "theme-backcolor.image-container-background-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.ImageContainerBorderColor
	    /// </summary>
	    public const string ImageContainerBorderColor = "theme-backcolor.image-container-border-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.ImageContainerTextColor
	    /// </summary>
	    public const string ImageContainerTextColor = "theme-backcolor.image-container-text-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.LightBorderColor
	    /// </summary>
	    public const string LightBorderColor = "theme-backcolor.light-border-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.LightTextColor
	    /// </summary>
	    public const string LightTextColor = "theme-backcolor.light-text-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.LinkColor
	    /// </summary>
	    public const string LinkColor = "theme-backcolor.link-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.PageBackgroundColor
	    /// </summary>
	    public const string PageBackgroundColor = "theme-backcolor.page-background-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.PageBackgroundImage
	    /// </summary>
	    public const string PageBackgroundImage = "theme-backcolor.page-background-image";

	    /// <summary>
	    /// Key for ThemeBackcolor.SidebarBackgroundColor
	    /// </summary>
	    public const string SidebarBackgroundColor = "theme-backcolor.sidebar-background-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.SidebarBackgroundImage
	    /// </summary>
	    public const string SidebarBackgroundImage = "theme-backcolor.sidebar-background-image";

	    /// <summary>
	    /// Key for ThemeBackcolor.TextColor
	    /// </summary>
	    public const string TextColor = "theme-backcolor.text-color";

	    /// <summary>
	    /// Key for ThemeBackcolor.VisitedColor
	    /// </summary>
	    public const string VisitedColor = "theme-backcolor.visited-color";

    }
}
