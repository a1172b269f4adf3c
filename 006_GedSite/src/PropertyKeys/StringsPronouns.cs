namespace PropertyKeys {
    static class StringsPronouns {
	    /// <summary>
	    /// Strings for pronoun ObjectPronounFemale
	    /// </summary>
	    public const string ObjectPronounFemale = "strings-pronouns.object-pronoun-female";

	    /// <summary>
	    /// Strings for pronoun ObjectPronounMale
	    /// </summary>
	    public const string ObjectPronounMale = "strings-pronouns.object-pronoun-male";

	    /// <summary>
	    /// Strings for pronoun ObjectPronounMultiple
	    /// </summary>
	    public const string ObjectPronounMultiple = "strings-pronouns.object-pronoun-multiple";

	    /// <summary>
	    /// Strings for pronoun ObjectPronounUnknown
	    /// </summary>
	    public const string ObjectPronounUnknown = "strings-pronouns.object-pronoun-unknown";

	    /// <summary>
	    /// Strings for pronoun PossessivePronounFemale
	    /// </summary>
	    public const string PossessivePronounFemale = "strings-pronouns.possessive-pronoun-female";

	    /// <summary>
	    /// Strings for pronoun PossessivePronounMale
	    /// </summary>
	    public const string PossessivePronounMale = "strings-pronouns.possessive-pronoun-male";

	    /// <summary>
	    /// Strings for pronoun PossessivePronounMultiple
	    /// </summary>
	    public const string PossessivePronounMultiple = "strings-pronouns.possessive-pronoun-multiple";

	    /// <summary>
	    /// Strings for pronoun PossessivePronounUnknown
	    /// </summary>
	    public const string PossessivePronounUnknown = "strings-pronouns.possessive-pronoun-unknown";

	    /// <summary>
	    /// Strings for pronoun SubjectPronounFemale
	    /// </summary>
	    public const string SubjectPronounFemale = "strings-pronouns.subject-pronoun-female";

	    /// <summary>
	    /// Strings for pronoun SubjectPronounMale
	    /// </summary>
	    public const string SubjectPronounMale = "strings-pronouns.subject-pronoun-male";

	    /// <summary>
	    /// Strings for pronoun SubjectPronounMultiple
	    /// </summary>
	    public const string SubjectPronounMultiple = "strings-pronouns.subject-pronoun-multiple";

	    /// <summary>
	    /// Strings for pronoun SubjectPronounUnknown
	    /// </summary>
	    public const string SubjectPronounUnknown = "strings-pronouns.subject-pronoun-unknown";

    }
}
