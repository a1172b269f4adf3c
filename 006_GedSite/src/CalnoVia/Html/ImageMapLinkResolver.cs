namespace CalnoVia.Html
{
    /// <summary>
    /// Converts a link of an image (such as <c>p#12</c>) to a full link of the output.
    /// </summary>
    /// <param name="href">The link to convert.</param>
    /// <returns>The full link.</returns>
    public delegate string ImageMapLinkResolver(string href);
}
