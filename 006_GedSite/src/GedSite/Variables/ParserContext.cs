namespace GedSite.Variables;

/// <summary>
/// Constants defining parser contexts.
/// </summary>
internal enum ParserContext
{
	/// <summary>
	/// Default context.
	/// </summary>
	Default,

	/// <summary>
	/// Parsing an input property sentence.
	/// </summary>
	GlobalSentence,

	/// <summary>
	/// Parsing a local sentence containing variables.
	/// </summary>
	LocalSentence,

	/// <summary>
	/// Parsing a test sentence.
	/// </summary>
	TestSentence,

	/// <summary>
	/// Parsing an input property text.
	/// </summary>
	InputText,

	/// <summary>
	/// Parsing a tag text.
	/// </summary>
	TagText,

	/// <summary>
	/// Parsing a source.
	/// </summary>
	Source,

	/// <summary>
	/// Parsing a citation.
	/// </summary>
	Citation,
}
