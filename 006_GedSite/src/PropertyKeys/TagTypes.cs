namespace PropertyKeys {
    static class TagTypes {
	    /// <summary>
	    /// Key for TagTypes.TagTypes_
	    /// </summary>
	    public const string TagTypes_ = "tag-types.tag-types";

    }
}
