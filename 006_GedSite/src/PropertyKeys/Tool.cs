namespace PropertyKeys {
    static class Tool {
	    /// <summary>
	    /// Key for Tool.Accepts
	    /// </summary>
	    public const string Accepts = "tool.accepts";

	    /// <summary>
	    /// Values for Tool.Accepts
	    /// </summary>
	    public const string Accepts_Epub = "epub";
	    public const string Accepts_Mobi = "mobi";

	    /// <summary>
	    /// Key for Tool.Name
	    /// </summary>
	    public const string Name = "tool.name";

	    /// <summary>
	    /// Key for Tool.Path
	    /// </summary>
	    public const string Path = "tool.path";

    }
}
