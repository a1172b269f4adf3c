namespace PropertyKeys {
    static class StringsPlaces {
	    /// <summary>
	    /// Strings for place InfoLinkText
	    /// </summary>
	    public const string InfoLinkText = "strings-places.info-link-text";

	    /// <summary>
	    /// Strings for place InfoLinkTitle
	    /// </summary>
	    public const string InfoLinkTitle = "strings-places.info-link-title";

	    /// <summary>
	    /// Strings for place PrefixAt
	    /// </summary>
	    public const string PrefixAt = "strings-places.prefix-at";

	    /// <summary>
	    /// Strings for place PrefixDetail
	    /// </summary>
	    public const string PrefixDetail = "strings-places.prefix-detail";

	    /// <summary>
	    /// Strings for place PrefixIn
	    /// </summary>
	    public const string PrefixIn = "strings-places.prefix-in";

	    /// <summary>
	    /// Strings for place PrefixNoDetail
	    /// </summary>
	    public const string PrefixNoDetail = "strings-places.prefix-no-detail";

	    /// <summary>
	    /// Strings for place SuffixMultiPart
	    /// </summary>
	    public const string SuffixMultiPart = "strings-places.suffix-multi-part";

	    /// <summary>
	    /// Strings for place SuffixSinglePart
	    /// </summary>
	    public const string SuffixSinglePart = "strings-places.suffix-single-part";

    }
}
