namespace PropertyKeys {
    static class StringsRootstrust {
	    /// <summary>
	    /// Strings for meta sentence pattern AreWere
	    /// </summary>
	    public const string AreWere = "strings-rootstrust.are-were";

	    /// <summary>
	    /// Strings for meta sentence pattern IsWas
	    /// </summary>
	    public const string IsWas = "strings-rootstrust.is-was";

    }
}
