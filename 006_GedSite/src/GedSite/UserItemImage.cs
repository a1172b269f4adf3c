/*
 * Emits one configured image into a user page. It resolves the file under the input folder and
 * builds an HtmlImage with caption, classes and alt/title text. It then writes either the full
 * image or a generated thumbnail, the thumbnail only when the image is larger than the configured
 * thumbnail size. The link around the image comes from the item-image-link settings: a person
 * page, optionally adding a reference from this page, or a fixed URL. EmitContent stores the page
 * for GetLinkUrl, and IsThumbnailNeeded fills thumbSize before EmitResizedImage reads it, so that
 * call order matters.
 */
namespace GedSite;

using System.Reflection;
using CalnoVia.Html;
using CalnoVia.Imaging;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;

/// <summary>
/// Output one image to the user page.  Includes thumbnails.
/// </summary>
public sealed class UserItemImage : UserItem
{
	private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	private ImageSize thumbSize;
	/// <summary>
	/// Set at the start of each EmitContent call so that GetLinkUrl can add a person reference for
	/// this page.
	/// </summary>
	private Page page;

	/// <summary>
	/// Constructor for instantiation from factory.
	/// </summary>
	/// <param name="oc">Output context</param>
	/// <param name="pc">Properties context</param>
	/// <param name="element">Value Element to construct from</param>
	/// <param name="id">ID of the user item</param>
	public UserItemImage(OutputContext oc, PropertiesContext pc, System.Xml.XmlElement element, int id)
		: base(oc, pc, element, id)
	{
	}

	public override void EmitContent(Page page, HtmlBuilder html)
	{
		this.page = page;
		string fileName = _pc.File.GetValueString(_valueElement, "item.image");

		if (string.IsNullOrEmpty(fileName))
		{
			// When no image file is configured, nothing is written.
			return;
		}

		string path = System.IO.Path.Combine(_pc.Paths.InputFolder(), fileName);
		string href = _pc.Paths.RelativeUrl(path);

		// An empty relative URL also produces no output.
		if (!String.IsNullOrEmpty(href))
		{
			string cssClass = _pc.File.GetValueString(_valueElement, "item.css-class");
			ImageMetadata metadata = new ImageMetadata(path);
			HtmlImage htmlImage = new HtmlImage()
			{
				Caption = GetCaptionForImage(metadata),
				CaptionClass = "gs-img-caption",
				ContainerClass = "gs-img" + GetAlignClass("gs-img-", "item.align-inline").Prefix(" ") + GetClearClass("item.clear").Prefix(" ") + cssClass.Prefix(" "),
				ScaleClass = "gs-img-scale",
				FullSizeHRef = href,
				AltAttribute = _pc.File.GetValueString(_valueElement, "item.alt-attribute"),
				TitleAttribute = _pc.File.GetValueString(_valueElement, "item.title-attribute")
			};

			if (IsThumbnailNeeded(metadata))
			{
				EmitResizedImage(html, htmlImage, metadata);
			}
			else
			{
				EmitFullImage(html, htmlImage, metadata);
			}
		}
	}

	private string GetCaptionForImage(ImageMetadata metadata)
	{
		// Defaults to false, so the caption comes from item.image-caption unless the embedded
		// caption is turned on.
		bool useEmbeddedCaption = _pc.File.GetValueBoolean(_valueElement, "item.use-embedded-caption", false);

		if (useEmbeddedCaption)
		{
			return metadata.Caption;
		}
		else
		{
			return _pc.File.GetValueString(_valueElement, "item.image-caption");
		}
	}

	private void EmitFullImage(HtmlBuilder html, HtmlImage htmlImage, ImageMetadata metadata)
	{
		htmlImage.Height = metadata.Height;
		// The full image is displayed and linked through the same URL.
		htmlImage.HRef = htmlImage.FullSizeHRef;
		htmlImage.Width = metadata.Width;
		htmlImage.AddContainerTag(html, GetImageOptions());
	}

	private void EmitResizedImage(HtmlBuilder html, HtmlImage htmlImage, ImageMetadata metadata)
	{
		// The new size comes from thumbSize and the image's dimensions. The thumbnail is written
		// into the output thumbs folder.
		ImageSize newSize = thumbSize.ResizeShrinkOnly(metadata.Width, metadata.Height);
		string path = Thumbnail.Create(metadata.FilePath, _pc.Paths.OutputFolder(GedSitePaths.ThumbFolderName), newSize);
		log.Info("Created '{0}' from '{1}'", path, metadata.FilePath);
		htmlImage.Height = newSize.Height;
		// The value Thumbnail.Create returns is used as the file name in a URL one folder up.
		htmlImage.HRef = string.Format("../{0}/{1}", GedSitePaths.ThumbFolderName, path);
		htmlImage.Width = newSize.Width;
		htmlImage.AddContainerTag(html, GetImageOptions());
	}

	private ImageOptions GetImageOptions()
	{
		return new ImageOptions()
		{
			AllowScaling = false,
			ClassPrefix = "gs",
			LinkHRef = GetLinkUrl(),
			ShowLightbox = false,
			SuppressContainerWidth = true,
			SuppressImageDimensions = true
		};
	}

	private string GetLinkUrl()
	{
		string linkType = _pc.File.GetValueString(_valueElement, "item-image-link.type");

		switch (linkType)
		{
			case "person":
				int personId = _pc.File.GetValueInt(_valueElement, "item-image-link.id", false);

				// A reference from this page to the person is recorded only when the add-reference
				// flag is set.
				if (_pc.File.GetValueBoolean(_valueElement, "item-image-link.add-reference", false))
				{
					_oc.AddPersonReferenceLink(page, personId);
				}

				return _oc.PersonLink.GetFullHRef(personId);

			case "url":
				return _pc.File.GetValueString(_valueElement, "item-image-link.url");

			default:
				// Any other link type, including an empty one, gives no link.
				return String.Empty;
		}
	}

	private bool IsThumbnailNeeded(ImageMetadata metadata)
	{
		// Any option other than exactly "none", including an empty option, goes on to compare
		// sizes.
		if (_pc.File.GetValueString(_valueElement, "item.thumbnail-option").Equals("none") == false)
		{
			GetThumbsizeParameters();

			// Both limits must be positive, and the image must exceed at least one of them. With a
			// 200x150 limit, a 300x100 image gets a thumbnail, while a 200x150 image does not,
			// because being equal is not larger.
			if (thumbSize.Width > 0 && thumbSize.Height > 0)
			{
				if ((metadata.Width > thumbSize.Width) || (metadata.Height > thumbSize.Height))
				{
					return true;
				}
			}
		}

		return false;
	}

	private void GetThumbsizeParameters()
	{
		int width = _pc.File.GetValueInt(_valueElement, "item.thumbnail-width", false);
		int height = _pc.File.GetValueInt(_valueElement, "item.thumbnail-height", false);
		// thumbSize is read again on every check, so the last call decides what EmitResizedImage
		// uses.
		thumbSize = new ImageSize(width, height);
	}
}
