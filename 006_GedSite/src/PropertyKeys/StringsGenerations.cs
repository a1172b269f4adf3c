namespace PropertyKeys {
    static class StringsGenerations {
	    /// <summary>
	    /// Strings for generation template Alpha
	    /// </summary>
	    public const string Alpha = "strings-generations.alpha";

	    /// <summary>
	    /// Strings for generation template AncestorsTitle
	    /// </summary>
	    public const string AncestorsTitle = "strings-generations.ancestors-title";

	    /// <summary>
	    /// Strings for generation template CoupleTemplate
	    /// </summary>
	    public const string CoupleTemplate = "strings-generations.couple-template";

	    /// <summary>
	    /// Strings for generation template DescendantsTitle
	    /// </summary>
	    public const string DescendantsTitle = "strings-generations.descendants-title";

	    /// <summary>
	    /// Strings for generation template FamilyTemplate
	    /// </summary>
	    public const string FamilyTemplate = "strings-generations.family-template";

	    /// <summary>
	    /// Strings for generation template GenerationTemplate
	    /// </summary>
	    public const string GenerationTemplate = "strings-generations.generation-template";

	    /// <summary>
	    /// Strings for generation template GenerationTemplateAncestors
	    /// </summary>
	    public const string GenerationTemplateAncestors = "strings-generations.generation-template-ancestors";

	    /// <summary>
	    /// Strings for generation template Words
	    /// </summary>
	    public const string Words = "strings-generations.words";

	    /// <summary>
	    /// Strings for generation template WordsAncestors
	    /// </summary>
	    public const string WordsAncestors = "strings-generations.words-ancestors";

    }
}
