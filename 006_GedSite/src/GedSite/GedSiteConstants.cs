/*
 * Holds shared string constants: keys of book-keeping lists, base names of log files, and
 * composite format strings for sentence errors, in each of which {1} receives the sentence text
 * and {0} the error detail or kind.
 */
using CalnoVia.Utility;

namespace GedSite;

internal static class GedSiteConstants
{
	// Book-keeping lists
	internal static readonly string LanguageList = "languages";
	internal static readonly string SentenceLanguageList = "sentence-languages";
	internal static readonly string MapLinkServices = "map-link-services";
	internal static readonly string UserFoldersSource = "user-folders";

	// LOG FILES
	internal static readonly string ApplicationLogFilename = "Application";
	internal static readonly string GedcomLogFilename = "GEDCOM";
	/// <summary>
	/// This log name carries its own extension, while the two above are bare names.
	/// </summary>
	internal static readonly string PublishLogFilename = "Publish.log";

	// SENTENCE ERROR MESSAGES
	internal static readonly string SentenceParseError =
		"Error '{0}' parsing sentence '{1}'";
	internal static readonly string SentenceFormatError =
		"Error '{0}' formatting sentence '{1}'";
	internal static readonly string SentenceUnbalancedCharacters =
		"Unbalanced {0} characters in sentence '{1}'";
	internal static readonly string SentenceUnsupported =
		"Unsupported {0} parsing sentence '{1}'";

}
