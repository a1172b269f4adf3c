namespace PropertyKeys {
    static class StringsIdLookup {
	    /// <summary>
	    /// Strings for form ID Lookup IdLabel
	    /// </summary>
	    public const string IdLabel = "strings-id-lookup.id-label";

	    /// <summary>
	    /// Strings for form ID Lookup SubmitLabel
	    /// </summary>
	    public const string SubmitLabel = "strings-id-lookup.submit-label";

    }
}
