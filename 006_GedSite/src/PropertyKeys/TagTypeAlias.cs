namespace PropertyKeys {
    static class TagTypeAlias {
	    /// <summary>
	    /// Key for TagTypeAlias.SameAs
	    /// </summary>
	    public const string SameAs = "tag-type-alias.same-as";

    }
}
