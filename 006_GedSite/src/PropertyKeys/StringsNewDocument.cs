namespace PropertyKeys {
    static class StringsNewDocument {
	    /// <summary>
	    /// Strings for new document BioTagSet
	    /// </summary>
	    public const string BioTagSet = "strings-new-document.bio-tag-set";

	    /// <summary>
	    /// Strings for new document BmdbTagSet
	    /// </summary>
	    public const string BmdbTagSet = "strings-new-document.bmdb-tag-set";

	    /// <summary>
	    /// Strings for new document BodyTagSet
	    /// </summary>
	    public const string BodyTagSet = "strings-new-document.body-tag-set";

	    /// <summary>
	    /// Strings for new document ChapterExampleText
	    /// </summary>
	    public const string ChapterExampleText = "strings-new-document.chapter-example-text";

	    /// <summary>
	    /// Strings for new document ChapterTitleIntroduction
	    /// </summary>
	    public const string ChapterTitleIntroduction = "strings-new-document.chapter-title-introduction";

	    /// <summary>
	    /// Strings for new document ChapterTitlePeople
	    /// </summary>
	    public const string ChapterTitlePeople = "strings-new-document.chapter-title-people";

	    /// <summary>
	    /// Strings for new document PersonExhibits
	    /// </summary>
	    public const string PersonExhibits = "strings-new-document.person-exhibits";

	    /// <summary>
	    /// Strings for new document References
	    /// </summary>
	    public const string References = "strings-new-document.references";

    }
}
