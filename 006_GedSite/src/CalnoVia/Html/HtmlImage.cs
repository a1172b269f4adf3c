using System.Drawing;
using System.IO;

namespace CalnoVia.Html
{
    /// <summary>
    /// An image as a page shows it: an <c>img</c> tag with its size, alternative text and
    /// classes, optionally linked, optionally in a container with a caption.
    /// </summary>
    public class HtmlImage : IHtmlImage
    {
        /// <summary>Initializes a new instance.</summary>
        public HtmlImage()
        {
        }

        /// <summary>Initializes a new instance of the image file, taking its width and height from the file.</summary>
        /// <param name="filePath">The image file.</param>
        public HtmlImage(string filePath)
        {
            FilePath = filePath;
            if (File.Exists(filePath))
            {
                using (var stream = File.OpenRead(filePath))
                using (var image = Image.FromStream(stream, false, false))
                {
                    Width = image.Width;
                    Height = image.Height;
                }
            }
        }

        /// <summary>Gets the image file, if known.</summary>
        public string FilePath { get; }

        /// <inheritdoc/>
        public string HRef { get; set; } = string.Empty;

        /// <inheritdoc/>
        public string FullSizeHRef { get; set; } = string.Empty;

        /// <inheritdoc/>
        public int Width { get; set; }

        /// <inheritdoc/>
        public int Height { get; set; }

        /// <inheritdoc/>
        public string Caption { get; set; } = string.Empty;

        /// <inheritdoc/>
        public string Note { get; set; } = string.Empty;

        /// <inheritdoc/>
        public string ReferenceLinks { get; set; } = string.Empty;

        /// <summary>Gets or sets the alternative text.</summary>
        public string AltAttribute { get; set; } = string.Empty;

        /// <summary>Gets or sets the title (tool tip) text.</summary>
        public string TitleAttribute { get; set; } = string.Empty;

        /// <summary>Gets or sets the class of the caption element.</summary>
        public string CaptionClass { get; set; } = string.Empty;

        /// <summary>Gets or sets the class of the container element.</summary>
        public string ContainerClass { get; set; } = string.Empty;

        /// <summary>Gets or sets the class of a scalable image.</summary>
        public string ScaleClass { get; set; } = string.Empty;

        /// <summary>Gets or sets the resolver of the image's own links.</summary>
        public ImageMapLinkResolver ImageMapLinkResolver { get; set; }

        /// <summary>Writes the image tag, with or without its width and height.</summary>
        public void AddImageTag(IHtmlBuilder html, bool includeDimensions)
        {
            AddImageTag(html, new ImageOptions { SuppressImageDimensions = !includeDimensions });
        }

        /// <inheritdoc/>
        public void AddImageTag(IHtmlBuilder html, ImageOptions options)
        {
            string link = options.LinkHRef;
            string linkClass = string.Empty;
            if (string.IsNullOrEmpty(link) && options.ShowLightbox && !string.IsNullOrEmpty(FullSizeHRef))
            {
                link = FullSizeHRef;
                linkClass = Prefixed(options, "lightbox");
            }

            if (!string.IsNullOrEmpty(link))
            {
                html.TagOpenStart("a").AttributeHRef(link).AttributeClass(linkClass).TagOpenEnd();
            }

            html.TagOpenStart("img")
                .Attribute("src", HRef)
                .Attribute("alt", AltAttribute ?? string.Empty)
                .AttributeTitle(TitleAttribute);
            if (options.AllowScaling)
            {
                html.AttributeClass(string.IsNullOrEmpty(ScaleClass) ? Prefixed(options, "img-scale") : ScaleClass);
            }

            if (!options.SuppressImageDimensions && Width > 0 && Height > 0)
            {
                html.Attribute("width", Width).Attribute("height", Height);
            }

            if (options.MaxWidth > 0)
            {
                html.Attribute("style", "max-width:" + options.MaxWidth + "px");
            }

            html.TagOpenEnd();
            if (!string.IsNullOrEmpty(link))
            {
                html.TagClose();
            }
        }

        /// <inheritdoc/>
        public void AddContainerTag(IHtmlBuilder html, ImageOptions options)
        {
            html.TagOpenStart("div").AttributeClass(ContainerClass);
            if (!options.SuppressContainerWidth && Width > 0)
            {
                html.Attribute("style", "width:" + Width + "px");
            }

            html.TagOpenEnd();
            AddImageTag(html, options);
            if (!string.IsNullOrEmpty(Caption))
            {
                html.TagOpenStart("div").AttributeClass(CaptionClass).TagOpenEnd().Append(Caption).TagClose();
            }

            html.TagClose();
        }

        private static string Prefixed(ImageOptions options, string name)
        {
            return string.IsNullOrEmpty(options.ClassPrefix) ? name : options.ClassPrefix + "-" + name;
        }
    }
}
