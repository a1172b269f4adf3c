namespace PropertyKeys {
    static class StringsPeople {
	    /// <summary>
	    /// Strings for people count MultipleChildren
	    /// </summary>
	    public const string MultipleChildren = "strings-people.multiple-children";

	    /// <summary>
	    /// Strings for people count MultiplePartners
	    /// </summary>
	    public const string MultiplePartners = "strings-people.multiple-partners";

	    /// <summary>
	    /// Strings for people count OneChild
	    /// </summary>
	    public const string OneChild = "strings-people.one-child";

	    /// <summary>
	    /// Strings for people count OnePartner
	    /// </summary>
	    public const string OnePartner = "strings-people.one-partner";

	    /// <summary>
	    /// Strings for people count ZeroChildren
	    /// </summary>
	    public const string ZeroChildren = "strings-people.zero-children";

	    /// <summary>
	    /// Strings for people count ZeroPartners
	    /// </summary>
	    public const string ZeroPartners = "strings-people.zero-partners";

    }
}
