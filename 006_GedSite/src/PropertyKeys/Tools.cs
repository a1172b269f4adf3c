namespace PropertyKeys {
    static class Tools {
	    /// <summary>
	    /// Key for Tools.Tools_
	    /// </summary>
	    public const string Tools_ = "tools.tools";

    }
}
