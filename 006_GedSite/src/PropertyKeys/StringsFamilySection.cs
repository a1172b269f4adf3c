namespace PropertyKeys {
    static class StringsFamilySection {
	    /// <summary>
	    /// Strings for section heading TitleMultipleFamilies
	    /// </summary>
	    public const string TitleMultipleFamilies = "strings-family-section.title-multiple-families";

	    /// <summary>
	    /// Strings for section heading TitleOneFamily
	    /// </summary>
	    public const string TitleOneFamily = "strings-family-section.title-one-family";

    }
}
