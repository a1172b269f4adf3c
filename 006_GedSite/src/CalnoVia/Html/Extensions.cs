namespace CalnoVia.Html
{
    /// <summary>
    /// Helpers for the text of links.
    /// </summary>
    public static class Extensions
    {
        /// <summary>Shortens a URL for display to at most the given length, ending it with an ellipsis when cut.</summary>
        /// <param name="url">The URL.</param>
        /// <param name="maxLength">The largest length, or 0 or less for no limit.</param>
        public static string ShortenUrl(string url, int maxLength)
        {
            if (string.IsNullOrEmpty(url) || maxLength <= 0 || url.Length <= maxLength)
            {
                return url;
            }

            return url.Substring(0, System.Math.Max(maxLength - 1, 1)) + "\u2026";
        }
    }
}
