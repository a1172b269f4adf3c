namespace PropertyKeys {
    static class StringsSurnameIndex {
	    /// <summary>
	    /// Strings for generic term Continued
	    /// </summary>
	    public const string Continued = "strings-surname-index.continued";

    }
}
