namespace CalnoVia.Utility;

/// <summary>
/// Returns the indefinite article for the given text.
/// </summary>
public delegate string IndefiniteArticleHandler(string text, string defaultValue);
