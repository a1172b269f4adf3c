/*
 * Holds a configured silhouette: a title, a criteria filter that decides which people it applies
 * to, and prebuilt image HTML. The constructor reads the settings, builds the filter and then the
 * image markup once. ImageTag is empty when no image path is configured or no relative URL can be
 * made for it.
 */
using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Criteria;
using CalnoVia.Html;
using CalnoVia.Imaging;
using CalnoVia.Properties;
using CalnoVia.Xml;
using System.IO;
using System.Xml;

namespace GedSite;

internal sealed class Silhouette
{
    private readonly CriteriaTerm _filter;
    private readonly string _toolTip;

    public Silhouette(PropertiesContext propertiesContext, XmlElement element)
    {
        Title = propertiesContext.File.GetValueString(element, "item.title");
        XmlElement criteriaElement = element.SelectSingleElement("p[@k='criteria-tree']");
        this._filter = CriteriaTree.GetFilter(propertiesContext, criteriaElement);
        this._toolTip = propertiesContext.File.GetValueString(element, "pe-item-silhouette.tool-tip");

        // The tool tip is read before this call because GetImageHtml puts it on the wrapping div.
        ImageTag = GetImageHtml(propertiesContext, element);
    }

    public string ImageTag { get; private set; }
    public string Title { get; private set; }

    public bool EvaluatePerson(Person person)
    {
        return _filter.Evaluate(person);
    }

    private string GetImageHtml(PropertiesContext propertiesContext, XmlElement element)
    {
        string imagePath = propertiesContext.File.GetValueString(element, "pe-item-silhouette.image");
        if (string.IsNullOrEmpty(imagePath))
        {
            return string.Empty;
        }
        // The configured path is resolved against the output folder and then turned into a
        // relative URL for the link.
        string absoluteImagePath = Path.Combine(propertiesContext.Paths.OutputFolder(), imagePath);
        string relativePath = propertiesContext.Paths.RelativeUrl(absoluteImagePath);
        if (string.IsNullOrEmpty(relativePath))
        {
            return string.Empty;
        }

        string tooltip = string.Empty;
        if (!string.IsNullOrEmpty(_toolTip))
        {
            // The tool tip becomes a title attribute on the div. It is left empty when no tool tip
            // is configured.
            tooltip = HtmlUtility.GetAttribute(" title", _toolTip);
        }
        HtmlImage image = new HtmlImage(absoluteImagePath);

        GedSite.ExhibitHandlers.ImageRenderOptions options = GedSite.ExhibitHandlers.ImageEmbed.GetImageOptions(propertiesContext.File, "exhibits.person-image-alignment");

        // The configured width and height limits are applied to the image's own size through
        // ResizeShrinkOnly, and the result replaces the image's width and height.
        int maxWidth = propertiesContext.File.GetValueInt(element, "pe-item-silhouette.width", false);
        int maxHeight = propertiesContext.File.GetValueInt(element, "pe-item-silhouette.height", false);
        ImageSize sizeOptions = new ImageSize(maxWidth, maxHeight);
        ImageSize size = sizeOptions.ResizeShrinkOnly(image.Width, image.Height);
        image.Width = size.Width;
        image.Height = size.Height;

        image.HRef = relativePath;

        string divClass = GedSite.ExhibitHandlers.ImageEmbed.GetContainerClass(true, options.Alignment, options.CssClass, ExhibitParent.Section);

        HtmlBuilder imageHtml = new HtmlBuilder();
        imageHtml.TagOpen("div", divClass, tooltip);

        CalnoVia.Html.ImageOptions imageOptions = GetImageOptions();
        // Scaling is off and dimension attributes are suppressed, so the image's size is set only
        // through MaxWidth, which takes the resized width.
        imageOptions.MaxWidth = image.Width;
        image.AddImageTag(imageHtml, imageOptions);

        imageHtml.TagClose();
        return imageHtml.ToString();
    }

    private static CalnoVia.Html.ImageOptions GetImageOptions()
    {
        return new CalnoVia.Html.ImageOptions
        {
            AllowScaling = false,
            ClassPrefix = "gs",
            SuppressImageDimensions = true,
        };
    }
}
