namespace PropertyKeys {
    static class StringsPersonEntry {
	    /// <summary>
	    /// Strings for object person CitationSectionHeading
	    /// </summary>
	    public const string CitationSectionHeading = "strings-person-entry.citation-section-heading";

	    /// <summary>
	    /// Strings for object person FatherLabel
	    /// </summary>
	    public const string FatherLabel = "strings-person-entry.father-label";

	    /// <summary>
	    /// Strings for object person HeadingTagSentence
	    /// </summary>
	    public const string HeadingTagSentence = "strings-person-entry.heading-tag-sentence";

	    /// <summary>
	    /// Strings for object person IdPrefix
	    /// </summary>
	    public const string IdPrefix = "strings-person-entry.id-prefix";

	    /// <summary>
	    /// Strings for object person LastEdited
	    /// </summary>
	    public const string LastEdited = "strings-person-entry.last-edited";

	    /// <summary>
	    /// Strings for object person MotherLabel
	    /// </summary>
	    public const string MotherLabel = "strings-person-entry.mother-label";

	    /// <summary>
	    /// Strings for object person ParentLabel
	    /// </summary>
	    public const string ParentLabel = "strings-person-entry.parent-label";

	    /// <summary>
	    /// Strings for object person ParentSectionHeading
	    /// </summary>
	    public const string ParentSectionHeading = "strings-person-entry.parent-section-heading";

	    /// <summary>
	    /// Strings for object person PrimaryIndicator
	    /// </summary>
	    public const string PrimaryIndicator = "strings-person-entry.primary-indicator";

	    /// <summary>
	    /// Strings for object person SubjectLabel
	    /// </summary>
	    public const string SubjectLabel = "strings-person-entry.subject-label";

    }
}
