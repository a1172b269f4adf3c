namespace PropertyKeys {
    static class StringsFamilyHeadingSentences {
	    /// <summary>
	    /// Strings for family heading sentence component ChildrenOfLabel
	    /// </summary>
	    public const string ChildrenOfLabel = "strings-family-heading-sentences.children-of-label";

	    /// <summary>
	    /// Strings for family heading sentence component ChildrenOfValue
	    /// </summary>
	    public const string ChildrenOfValue = "strings-family-heading-sentences.children-of-value";

	    /// <summary>
	    /// Strings for family heading sentence component FamilyNLabel
	    /// </summary>
	    public const string FamilyNLabel = "strings-family-heading-sentences.family-n-label";

	    /// <summary>
	    /// Strings for family heading sentence component FamilyNValue
	    /// </summary>
	    public const string FamilyNValue = "strings-family-heading-sentences.family-n-value";

	    /// <summary>
	    /// Strings for family heading sentence component RoleChild
	    /// </summary>
	    public const string RoleChild = "strings-family-heading-sentences.role-child";

	    /// <summary>
	    /// Strings for family heading sentence component RoleChildLabel
	    /// </summary>
	    public const string RoleChildLabel = "strings-family-heading-sentences.role-child-label";

	    /// <summary>
	    /// Strings for family heading sentence component RolePartner
	    /// </summary>
	    public const string RolePartner = "strings-family-heading-sentences.role-partner";

	    /// <summary>
	    /// Strings for family heading sentence component RolePartnerLabel
	    /// </summary>
	    public const string RolePartnerLabel = "strings-family-heading-sentences.role-partner-label";

	    /// <summary>
	    /// Strings for family heading sentence component RoleSubject
	    /// </summary>
	    public const string RoleSubject = "strings-family-heading-sentences.role-subject";

	    /// <summary>
	    /// Strings for family heading sentence component RoleSubjectLabel
	    /// </summary>
	    public const string RoleSubjectLabel = "strings-family-heading-sentences.role-subject-label";

    }
}
