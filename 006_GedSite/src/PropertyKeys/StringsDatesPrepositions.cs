namespace PropertyKeys {
    static class StringsDatesPrepositions {
	    /// <summary>
	    /// Strings for preposition BeforeDay
	    /// </summary>
	    public const string BeforeDay = "strings-dates-prepositions.before-day";

	    /// <summary>
	    /// Strings for preposition BeforeMonth
	    /// </summary>
	    public const string BeforeMonth = "strings-dates-prepositions.before-month";

	    /// <summary>
	    /// Strings for preposition BeforeYear
	    /// </summary>
	    public const string BeforeYear = "strings-dates-prepositions.before-year";

    }
}
