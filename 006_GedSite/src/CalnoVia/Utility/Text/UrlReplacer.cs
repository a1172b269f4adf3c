namespace CalnoVia.Text
{
    /// <summary>
    /// Returns the text (usually a link) that replaces a URL found in text.
    /// </summary>
    public delegate string UrlReplacer(string url);
}
