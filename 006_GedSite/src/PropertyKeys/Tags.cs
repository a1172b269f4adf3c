namespace PropertyKeys {
    static class Tags {
	    /// <summary>
	    /// Key for Tags.ExpandAge
	    /// </summary>
	    public const string ExpandAge = "tags.expand-age";

	    /// <summary>
	    /// Key for Tags.OmitSortdateOnlyBirth
	    /// </summary>
	    public const string OmitSortdateOnlyBirth = "tags.omit-sortdate-only-birth";

    }
}
