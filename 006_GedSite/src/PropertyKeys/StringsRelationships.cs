namespace PropertyKeys {
    static class StringsRelationships {
	    /// <summary>
	    /// Strings for relationship ChildOfFormat
	    /// </summary>
	    public const string ChildOfFormat = "strings-relationships.child-of-format";

	    /// <summary>
	    /// Strings for relationship DaughterOfFormat
	    /// </summary>
	    public const string DaughterOfFormat = "strings-relationships.daughter-of-format";

	    /// <summary>
	    /// Strings for relationship PartnerOfFormat
	    /// </summary>
	    public const string PartnerOfFormat = "strings-relationships.partner-of-format";

	    /// <summary>
	    /// Strings for relationship SonOfFormat
	    /// </summary>
	    public const string SonOfFormat = "strings-relationships.son-of-format";

    }
}
