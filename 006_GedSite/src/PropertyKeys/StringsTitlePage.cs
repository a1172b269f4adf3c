namespace PropertyKeys {
    static class StringsTitlePage {
	    /// <summary>
	    /// Strings for parts of publisher message PublisherPrefix
	    /// </summary>
	    public const string PublisherPrefix = "strings-title-page.publisher-prefix";

    }
}
