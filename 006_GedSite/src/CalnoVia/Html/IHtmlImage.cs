namespace CalnoVia.Html
{
    /// <summary>
    /// An image as a page shows it: its links, size, texts, and the tags that show it.
    /// </summary>
    public interface IHtmlImage
    {
        /// <summary>Gets the link of the image shown.</summary>
        string HRef { get; }

        /// <summary>Gets the link of the full-size image.</summary>
        string FullSizeHRef { get; }

        /// <summary>Gets the width in pixels.</summary>
        int Width { get; }

        /// <summary>Gets the height in pixels.</summary>
        int Height { get; }

        /// <summary>Gets the caption (HTML).</summary>
        string Caption { get; }

        /// <summary>Gets the note (HTML).</summary>
        string Note { get; }

        /// <summary>Gets the links to the pages that refer to the image (HTML).</summary>
        string ReferenceLinks { get; }

        /// <summary>Writes the image tag, linked as the options say.</summary>
        void AddImageTag(IHtmlBuilder html, ImageOptions options);

        /// <summary>Writes the container element holding the image tag and the caption.</summary>
        void AddContainerTag(IHtmlBuilder html, ImageOptions options);
    }
}
