namespace PropertyKeys {
    static class StringsParentRelationships {
	    /// <summary>
	    /// Strings for parent relationship Adopted
	    /// </summary>
	    public const string Adopted = "strings-parent-relationships.adopted";

	    /// <summary>
	    /// Strings for parent relationship Birth
	    /// </summary>
	    public const string Birth = "strings-parent-relationships.birth";

	    /// <summary>
	    /// Strings for parent relationship Candidate
	    /// </summary>
	    public const string Candidate = "strings-parent-relationships.candidate";

	    /// <summary>
	    /// Strings for parent relationship Foster
	    /// </summary>
	    public const string Foster = "strings-parent-relationships.foster";

	    /// <summary>
	    /// Strings for parent relationship Godparent
	    /// </summary>
	    public const string Godparent = "strings-parent-relationships.godparent";

	    /// <summary>
	    /// Strings for parent relationship Guardian
	    /// </summary>
	    public const string Guardian = "strings-parent-relationships.guardian";

	    /// <summary>
	    /// Strings for parent relationship Illegitimate
	    /// </summary>
	    public const string Illegitimate = "strings-parent-relationships.illegitimate";

	    /// <summary>
	    /// Strings for parent relationship Other
	    /// </summary>
	    public const string Other = "strings-parent-relationships.other";

	    /// <summary>
	    /// Strings for parent relationship Private
	    /// </summary>
	    public const string Private = "strings-parent-relationships.private";

	    /// <summary>
	    /// Strings for parent relationship Related
	    /// </summary>
	    public const string Related = "strings-parent-relationships.related";

	    /// <summary>
	    /// Strings for parent relationship Sealing
	    /// </summary>
	    public const string Sealing = "strings-parent-relationships.sealing";

	    /// <summary>
	    /// Strings for parent relationship Step
	    /// </summary>
	    public const string Step = "strings-parent-relationships.step";

	    /// <summary>
	    /// Strings for parent relationship Unknown
	    /// </summary>
	    public const string Unknown = "strings-parent-relationships.unknown";

    }
}
