namespace PropertyKeys {
    static class StringsTmg {
	    /// <summary>
	    /// Strings for record format UnknownFormat
	    /// </summary>
	    public const string UnknownFormat = "strings-tmg.unknown-format";

    }
}
