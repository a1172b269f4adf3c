/*
 * Renders an image exhibit as a container div holding an image tag and an optional caption and
 * note. The image either points at the copied exhibit file or, when it is larger than the
 * configured bounds, at a generated thumbnail whose full-size href is the copy. The constructor
 * reads one set of options for person and parentship exhibits and one for all others, plus the
 * resize flag. Each Render overload sets the imageExhibit field before calling the AddHtml/AddHmtl
 * helpers, which read it, and then registers the exhibit with the output context.
 */
namespace GedSite.ExhibitHandlers
{
    using System.IO;
    using System.Text.RegularExpressions;
    using GedcomPublisher;
    using CalnoVia.Genealogy;
    using CalnoVia.Html;
    using CalnoVia.Imaging;
    using CalnoVia.Properties;

    /// <summary>
    /// The image embed exhibit handler renders images embedded in a page.
    /// </summary>
    /// <remarks>
    /// The image file must be accessible via the assets HRef.
    /// </remarks>
    internal class ImageEmbed : ImageHandler
    {
        #region Fields

        /// <summary>
        /// Detect HTML
        /// </summary>
        private readonly Regex _hasHtmlRe;

        private readonly ImageRenderOptions _otherImageOptions;

        private readonly ImageRenderOptions _personImageOptions;

        private readonly bool _resizeImages;

        private ImageExhibit imageExhibit;

        #endregion FIelds

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageEmbed"/> class.
        /// </summary>
        public ImageEmbed(OutputContext outputContext, FileCopier fileCopier)
            : base(outputContext, fileCopier)
        {
            // The \b keeps the match to whole tag names: "<p>" and "<span class" match, but "<pre"
            // does not.
            _hasHtmlRe = new Regex(
                @"<(p|div|span|li|td)\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);

            // Both option sets share the width, height and note settings and differ only in the
            // alignment key.
            _otherImageOptions = GetImageOptions(outputContext.File, "exhibits.image-alignment");
            _personImageOptions = GetImageOptions(outputContext.File, "exhibits.person-image-alignment");
            _resizeImages = outputContext.File.GetValueBoolean(
                "exhibits.resize-embedded-images", false);
        }

        /// <summary>
        /// Alignment comes from the given key, while width, height and the note flag come from
        /// shared exhibit keys.
        /// </summary>
        public static ImageRenderOptions GetImageOptions(PropertyFile file, string key)
        {
            string alignment = file.GetValueString(key);
            int width = file.GetValueInt("exhibits.image-width", false);
            int height = file.GetValueInt("exhibits.image-height", false);

            return new ImageRenderOptions(alignment, width, height, string.Empty, string.Empty, false, true)
            {
                Note = file.GetValueBoolean("exhibits.include-note", false)
            };
        }

        /// <summary>
        /// A non-external exhibit is only logged: nothing is rendered and nothing is registered.
        /// </summary>
        public override void Render(
            HtmlBuilder html, bool isFirst, IHasExhibits parent, IHasExhibits parentForLinks)
        {
            if (!Exhibit.IsExternal)
            {
                log.Error(kNoExternalFile, Exhibit.ToString());
            }
            else
            {
                var imageOptions = GetImageRenderOptions();

                // The alignment depends on the exhibit page layout, while the user CSS class comes
                // from the options chosen by parent type.
                string containerClass = GetContainerClass(
                    isFirst, GetAlignmentByExhibitPage(ExhibitPage), imageOptions.CssClass, Parent);

                imageExhibit = Exhibit as ImageExhibit;

                // If resizing is enabled and the image is larger than the configured size,
                // emit HTML for a resized copy of the exhibit.
                if (_resizeImages && (imageExhibit.Width() > imageOptions.Width || imageExhibit.Height() > imageOptions.Height))
                {
                    AddHmtlEmbedImageResize(html, containerClass, imageOptions);
                }
                else
                {
                    AddHtmlEmbedImageNoResize(html, containerClass, imageOptions);
                }

                outputContext.AddExhibit(this, GetParentHRef(parentForLinks), parent);
            }
        }

        /// <summary>
        /// Unlike the main Render, this overload does no external check, ignores the resize setting
        /// and always resizes oversized images. It uses the fixed alignment "inline" and never
        /// marks the image as first.
        /// </summary>
        public void Render(HtmlBuilder html, ImageRenderOptions renderOptions, IHasExhibits parent, IHasExhibits parentForLinks)
        {
            string containerClass = GetContainerClass(false, "inline", renderOptions.CssClass, Parent);
            imageExhibit = Exhibit as ImageExhibit;
            if (imageExhibit.Width() > renderOptions.Width || imageExhibit.Height() > renderOptions.Height)
            {
                AddHmtlEmbedImageResize(html, containerClass, renderOptions);
            }
            else
            {
                AddHtmlEmbedImageNoResize(html, containerClass, renderOptions);
            }

            outputContext.AddExhibit(this, GetParentHRef(parentForLinks), parent);
        }

        /// <summary>
        /// Takes the alignment from the given options and registers the exhibit with
        /// parentForLinks, which serves both as the href source and as the parent.
        /// </summary>
        internal void Render(HtmlBuilder html, ImageRenderOptions renderOptions, IHasExhibits parentForLinks)
        {
            string containerClass = GetContainerClass(false, renderOptions.Alignment, renderOptions.CssClass, Parent);
            imageExhibit = Exhibit as ImageExhibit;
            if (imageExhibit.Width() > renderOptions.Width || imageExhibit.Height() > renderOptions.Height)
            {
                AddHmtlEmbedImageResize(html, containerClass, renderOptions);
            }
            else
            {
                AddHtmlEmbedImageNoResize(html, containerClass, renderOptions);
            }

            outputContext.AddExhibit(this, GetParentHRef(parentForLinks), parentForLinks);
        }

        /// <summary>
        /// The image tag and the full-size link both point at the copy in the exhibit folder.
        /// </summary>
        private void AddHtmlEmbedImageNoResize(HtmlBuilder html, string containerClass, ImageRenderOptions renderOptions)
        {
            var htmlImage = imageExhibit.ToHtmlImage(outputContext.CaptionPreference);

            htmlImage.HRef = GedSitePaths.ExhibitFolderHRef + SiteFileName;
            htmlImage.FullSizeHRef = htmlImage.HRef;
            htmlImage.ImageMapLinkResolver = new ImageMapLinkResolver(LinkResolver);
            // Caption and note pass through PrepareExhibitText before AddCaptionAndNote decides
            // whether to show them.
            htmlImage.Caption = PrepareExhibitText(htmlImage.Caption);
            htmlImage.Note = PrepareExhibitText(htmlImage.Note);

            // Container with class named 'gs-img'
            html.TagOpen("div", containerClass);

            ImageOptions imageOptions = GetImageOptions();
            // The link target for the image comes from the render options, not from the exhibit.
            imageOptions.LinkHRef = renderOptions.HRef;

            htmlImage.AddImageTag(html, imageOptions);

            AddCaptionAndNote(html, renderOptions, htmlImage);

            // Close container div
            html.TagClose();
        }

        /// <summary>
        /// ResizeShrinkOnly computes the thumbnail size from the bounding box and the image's
        /// dimensions. The thumbnail is built from the file already copied to the exhibit folder.
        /// </summary>
        private void AddHmtlEmbedImageResize(HtmlBuilder html, string containerClass, ImageRenderOptions renderOptions)
        {
            var size = new ImageSize(renderOptions.Width, renderOptions.Height);
            var newSize = size.ResizeShrinkOnly(imageExhibit.Width(), imageExhibit.Height());

            // The from path is the full path to the file just copied to the exhibits folder;
            // THe to path is the folder to use for the thumbnail.
            string file = Thumbnail.Create(Path.Combine(ExhibitFolderPath, SiteFileName), ThumbFolderPath, newSize);
            log.Info("Created {0} from {1}", file, SiteFileName);

            var htmlImage = imageExhibit.ToHtmlImage(outputContext.CaptionPreference);
            // The tag uses the thumbnail's size, while FullSizeHRef still points at the original
            // copy.
            htmlImage.Width = newSize.Width;
            htmlImage.Height = newSize.Height;

            htmlImage.HRef = GedSitePaths.ThumbFolderHRef + file;
            htmlImage.FullSizeHRef = GedSitePaths.ExhibitFolderHRef + SiteFileName;
            htmlImage.ImageMapLinkResolver = new ImageMapLinkResolver(LinkResolver);
            htmlImage.Caption = PrepareExhibitText(htmlImage.Caption);
            htmlImage.Note = PrepareExhibitText(htmlImage.Note);

            html.TagOpen("div", containerClass);

            ImageOptions imageOptions = GetImageOptions();
            imageOptions.LinkHRef = renderOptions.HRef;

            htmlImage.AddImageTag(html, imageOptions);

            AddCaptionAndNote(html, renderOptions, htmlImage);

            html.TagClose();
        }

        /// <summary>
        /// Each block is written only when its option is on and its text is non-empty. For example,
        /// a caption with Caption disabled produces no div.
        /// </summary>
        private void AddCaptionAndNote(HtmlBuilder html, ImageRenderOptions renderOptions, HtmlImage htmlImage)
        {
            if (renderOptions.Caption && !string.IsNullOrEmpty(htmlImage.Caption))
            {
                html.TagOpenStart("div").AttributeClass("gs-img-caption").TagOpenEnd();
                html.Append(ReplaceNewlineWithBr(htmlImage.Caption));
                html.TagClose();
            }

            if (renderOptions.Note && !string.IsNullOrEmpty(htmlImage.Note))
            {
                html.TagOpenStart("div").AttributeClass("gs-img-note").TagOpenEnd();
                html.Append(ReplaceNewlineWithBr(htmlImage.Note));
                html.TagClose();
            }
        }

        /// <summary>
        /// Text that already contains p, div, span, li or td markup is returned as is. Otherwise
        /// each platform newline becomes &lt;br/&gt;, so "A" + newline + "B" turns into
        /// "A&lt;br/&gt;B".
        /// </summary>
        private string ReplaceNewlineWithBr(string s)
        {
            if (_hasHtmlRe.IsMatch(s))
            {
                return s;
            }

            return s.Replace(System.Environment.NewLine, "<br/>");
        }

        /// <summary>
        /// Returns the complete attribute text, quotes included, for TagOpen. For isFirst=true,
        /// alignment "left", parent name "Person" and user class "wide" it gives class="gs-img
        /// gs-img-left gs-img-exh-first gs-img-exh gs-img-exh-person wide".
        /// </summary>
        public static string GetContainerClass(
            bool isFirst, string alignment, string userCssClass, ExhibitParent parent)
        {
            var sb = new System.Text.StringBuilder();

            // Container div with class named 'gs-img'
            sb.Append("class=\"").Append("gs-img gs-img-").Append(alignment);
            if (isFirst)
            {
                sb.Append(" gs-img-exh-first");
            }

            sb.Append(" gs-img-exh gs-img-exh-").Append(parent.GetName().ToLower());
            if (!string.IsNullOrEmpty(userCssClass))
            {
                sb.Append(' ').Append(userCssClass);
            }

            sb.Append('\"');

            return sb.ToString();
        }

        private ImageRenderOptions GetImageRenderOptions()
        {
            // Parentship exhibits share the person image options.
            if (Parent == ExhibitParent.Person || Parent == ExhibitParent.Parentship)
            {
                return _personImageOptions;
            }

            return _otherImageOptions;
        }

        private string GetAlignmentByExhibitPage(ExhibitPage exhibitPage)
        {
            switch (exhibitPage)
            {
                // Detail and List pages use the alignment configured for the parent type, while
                // the centered and double layouts force a fixed side.
                case ExhibitPage.Detail:
                case ExhibitPage.List:
                    return GetImageRenderOptions().Alignment;
                case ExhibitPage.CenterList:
                    return "left";
                case ExhibitPage.CenterNoList:
                    return "center";
                case ExhibitPage.DoubleList:
                    return "right";
            }

            // Any other page value falls back to the non-person alignment.
            return _otherImageOptions.Alignment;
        }

        /// <summary>
        /// Callers set LinkHRef on the result, so a fresh instance is built on every call.
        /// </summary>
        private static ImageOptions GetImageOptions()
        {
            return new ImageOptions
            {
                AllowScaling = false,
                ClassPrefix = "gs",
                ShowLightbox = false,
                SuppressContainerWidth = true,
                SuppressImageDimensions = true
            };
        }

        /// <summary>
        /// Returns the thumbnail href and its size, fitted to the given bounds, when
        /// PrepareToRender accepts the exhibit as a person detail image. Otherwise it returns ("",
        /// 0, 0). The size calls use the parameter, not the field of the same name.
        /// </summary>
        public (string href, int width, int height) GetImageExhibitInfo(ImageExhibit imageExhibit, int width, int height)
        {
            if (PrepareToRender(imageExhibit, ExhibitPage.Detail, ExhibitParent.Person))
            {
                var size = new ImageSize(width, height);
                var newSize = size.ResizeShrinkOnly(imageExhibit.Width(), imageExhibit.Height());

                // The from path is the full path to the file just copied to the exhibits folder;
                // The to path is the folder to use for the thumbnail.
                string file = Thumbnail.Create(Path.Combine(ExhibitFolderPath, SiteFileName), ThumbFolderPath, newSize);
                log.Info("Using {0} from {1}", file, SiteFileName);

                return (GedSitePaths.ThumbFolderHRef + file, newSize.Width, newSize.Height);
            }

            return (string.Empty, 0, 0);
        }
    }
}
