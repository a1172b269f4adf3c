namespace GedcomPublisher;

/// <summary>
/// Type of ebook file accepted by external tool
/// </summary>
internal enum ExternalToolAccepts
{
    EPUB,
    MOBI
};
