namespace PropertyKeys {
    static class ToolsConverter {
	    /// <summary>
	    /// Key for ToolsConverter.Arguments
	    /// </summary>
	    public const string Arguments = "tools-converter.arguments";

    }
}
