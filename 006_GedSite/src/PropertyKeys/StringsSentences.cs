namespace PropertyKeys {
    static class StringsSentences {
	    /// <summary>
	    /// Strings for punctuation/spacing Break
	    /// </summary>
	    public const string Break = "strings-sentences.break";

	    /// <summary>
	    /// Strings for punctuation/spacing ClausePunctuation
	    /// </summary>
	    public const string ClausePunctuation = "strings-sentences.clause-punctuation";

	    /// <summary>
	    /// Strings for conjunction ConjunctionMoreItems
	    /// </summary>
	    public const string ConjunctionMoreItems = "strings-sentences.conjunction-more-items";

	    /// <summary>
	    /// Strings for conjunction ConjunctionTwoItems
	    /// </summary>
	    public const string ConjunctionTwoItems = "strings-sentences.conjunction-two-items";

	    /// <summary>
	    /// Strings for punctuation/spacing NewParagraph
	    /// </summary>
	    public const string NewParagraph = "strings-sentences.new-paragraph";

	    /// <summary>
	    /// Strings for punctuation/spacing PunctuationBetweenItems
	    /// </summary>
	    public const string PunctuationBetweenItems = "strings-sentences.punctuation-between-items";

	    /// <summary>
	    /// Strings for punctuation/spacing SentencePunctuation
	    /// </summary>
	    public const string SentencePunctuation = "strings-sentences.sentence-punctuation";

    }
}
