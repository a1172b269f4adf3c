namespace PropertyKeys {
    static class ToolsViewer {
	    /// <summary>
	    /// Key for ToolsViewer.Arguments
	    /// </summary>
	    public const string Arguments = "tools-viewer.arguments";

    }
}
