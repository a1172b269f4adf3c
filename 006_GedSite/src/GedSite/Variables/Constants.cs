/*
 * Constants for variable code: an all-people code, a period character, and keyword and variable
 * pairs in which each variable is its keyword upper-cased inside square brackets.
 */
namespace GedSite.Variables;

/// <summary>
/// Grouped constants used by variable code
/// </summary>
internal static class Constants
{
    public const string kAllPeopleCode = "A";

    /* Punctuation */
    public const char kEndPunctuationPeriod = '.';
    public const string kEndPunctuationKeyword = "stop";
    public const string kEndPunctuationVariable = "[STOP]";

    /* SENTENCE */
    public const string kSentenceKeyword = "sentence";
    public const string kSentenceVariable = "[SENTENCE]";

    /// <summary>
    /// Unlike the two variables above, this one has no square brackets.
    /// </summary>
    public const string kContinuationVariable = "CONTINUATION";
}
