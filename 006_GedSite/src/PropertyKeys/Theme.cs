namespace PropertyKeys {
    static class Theme {
	    /// <summary>
	    /// Key for Theme.Menu
	    /// </summary>
	    public const string Menu = "theme.menu";

	    /// <summary>
	    /// Key for Theme.Theme_
	    /// </summary>
	    public const string Theme_ = "theme.theme";

    }
}
