namespace PropertyKeys {
    static class StringsExhibits {
	    /// <summary>
	    /// Strings for section heading ReferencesPrefix
	    /// </summary>
	    public const string ReferencesPrefix = "strings-exhibits.references-prefix";

    }
}
