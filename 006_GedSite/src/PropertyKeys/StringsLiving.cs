namespace PropertyKeys {
    static class StringsLiving {
	    /// <summary>
	    /// Strings for meta character F
	    /// </summary>
	    public const string F = "strings-living.f";

	    /// <summary>
	    /// Strings for meta character T
	    /// </summary>
	    public const string T = "strings-living.t";

    }
}
