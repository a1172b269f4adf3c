namespace CalnoVia.Html
{
    /// <summary>
    /// How an <see cref="HtmlImage"/> writes its image tag.
    /// </summary>
    public class ImageOptions
    {
        /// <summary>Gets or sets a value indicating whether the image gets the scale class (scaled down by the style sheet).</summary>
        public bool AllowScaling { get; set; }

        /// <summary>Gets or sets the prefix of the class names written (such as "gs").</summary>
        public string ClassPrefix { get; set; } = string.Empty;

        /// <summary>Gets or sets the link target of the image, or empty for no link.</summary>
        public string LinkHRef { get; set; } = string.Empty;

        /// <summary>Gets or sets the largest width in pixels, or 0 for none.</summary>
        public int MaxWidth { get; set; }

        /// <summary>Gets or sets a value indicating whether the image links to its full-size version (lightbox).</summary>
        public bool ShowLightbox { get; set; }

        /// <summary>Gets or sets a value indicating whether the container omits its width.</summary>
        public bool SuppressContainerWidth { get; set; }

        /// <summary>Gets or sets a value indicating whether the image omits its width and height attributes.</summary>
        public bool SuppressImageDimensions { get; set; }
    }
}
