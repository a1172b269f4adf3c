namespace PropertyKeys {
    static class StringsPages {
	    /// <summary>
	    /// Strings for page caption NextPageCaption
	    /// </summary>
	    public const string NextPageCaption = "strings-pages.next-page-caption";

	    /// <summary>
	    /// Strings for page caption PrevPageCaption
	    /// </summary>
	    public const string PrevPageCaption = "strings-pages.prev-page-caption";

	    /// <summary>
	    /// Strings for page caption TitleNameIndex
	    /// </summary>
	    public const string TitleNameIndex = "strings-pages.title-name-index";

	    /// <summary>
	    /// Strings for page caption TitlePersonPage
	    /// </summary>
	    public const string TitlePersonPage = "strings-pages.title-person-page";

	    /// <summary>
	    /// Strings for page caption TitleSourcePage
	    /// </summary>
	    public const string TitleSourcePage = "strings-pages.title-source-page";

	    /// <summary>
	    /// Strings for page caption TitleSurnameIndex
	    /// </summary>
	    public const string TitleSurnameIndex = "strings-pages.title-surname-index";

    }
}
