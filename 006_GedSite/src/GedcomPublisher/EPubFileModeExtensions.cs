namespace GedcomPublisher;

/// <summary>
/// Extension method for <see cref="EPubFileMode"/>.
/// </summary>
internal static class EPubFileModeExtensions
{
    /// <summary>
    /// Return the code that identifies the specified file mode.
    /// </summary>
    /// <param name="ePubFileMode">E pub file mode.</param>
    /// <returns>System.String.</returns>
    public static string Code(this EPubFileMode ePubFileMode)
    {
        return ePubFileMode == EPubFileMode.EPUB3
                ? "epub"
                : "mobi";
    }
}
