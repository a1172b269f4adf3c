/*
 * Shows a person's primary image on a user page, linked to that person's page, and can also add a
 * reference link. EmitContent gathers the settings into ImageRenderOptions. The static EmitImage
 * looks up the person, builds the render scheme from the alignment and image width, and renders
 * through the image handler. It logs and returns when the person ID is unknown, and returns
 * without output when there is no image file.
 */
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.Xml;
using System.IO;
using System.Reflection;
using System.Xml;

namespace GedSite
{
	public sealed class UserItemImagePerson : UserItem
	{
		public UserItemImagePerson(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
			: base(oc, pc, element, id)
		{
		}

		public override void EmitContent(Page page, HtmlBuilder html)
		{
			int personId = _pc.File.GetValueInt(_valueElement, "item.id", false);
			var alignment = GetAlignment();
			bool addReference = _pc.File.GetValueBoolean(_valueElement, "item.add-reference", false);
			string cssClass = _pc.File.GetValueString(_valueElement, "item.css-class");
			bool showLightbox = _pc.File.GetValueBoolean(_valueElement, "item.show-lightbox", false);
			// The width and height stay at int.MaxValue unless item.thumbnail-option is something
			// other than "none" (compared case-insensitively). Otherwise the configured thumbnail
			// sizes are used.
			int width = int.MaxValue;
			int height = int.MaxValue;
			if (!_pc.File.GetValueString(_valueElement, "item.thumbnail-option").EqualsIgnoreCase("none"))
			{
				width = _pc.File.GetValueInt(_valueElement, "item.thumbnail-width", false);
				height = _pc.File.GetValueInt(_valueElement, "item.thumbnail-height", false);
			}
			string hrefOnClick = _oc.PersonLink.GetFullHRef(personId);
			var imageRenderOptions = new ExhibitHandlers.ImageRenderOptions(alignment, width, height, hrefOnClick, cssClass, showLightbox, caption: true);
			EmitImage(_oc, html, personId, imageRenderOptions);
			if (addReference)
			{
				_oc.AddPersonReferenceLink(page, personId);
			}
		}
		private string GetAlignment()
		{
			// If the group definition declares item.align-inline, that key supplies the alignment;
			// otherwise item.align does.
			if (_oc.PropertiesContext.Definitions.GetGroup("item-image-person-header").HasProperty("item.align-inline"))
  			  return _pc.File.GetValueString(_valueElement, "item.align-inline");
			else
              return _pc.File.GetValueString(_valueElement, "item.align");
		}
		/// <summary>
		/// Images wider than this get the Scale flag. For example, a width of 300 adds Scale, while
		/// a width of exactly 250 does not.
		/// </summary>
		public const int kMinScaleWidth = 250;
		public static void EmitImage(OutputContext outputContext, HtmlBuilder html, int id, ExhibitHandlers.ImageRenderOptions imageRenderOptions)
		{
			Person person = Database.People.GetItemOrNull(id);
			if (person == null)
			{
				log.Error("Invalid person ID '{0}' emitting person image", id.ToString());
				return;
			}
			ImageExhibit image = outputContext.ExhibitsHandler.GetPrimaryImage(person);
			if (image == null || !image.FileExists())
			{
				// It is possible for the ImageExhibit to be not null but the file does not exist. In such cases, we cannot emit the image tag.
				return;
			}
			var scheme = ExhibitHandlers.ImageRenderOptions.GetExhibitPageFromAlignment(imageRenderOptions.Alignment);
			if (image.Width() > kMinScaleWidth)
				scheme |= ExhibitPage.Scale;
			// The handler returned for Image must be an ImageEmbed, or this cast throws
			// InvalidCastException. PrepareToRender has to run before Render.
			var imageHandler = (ExhibitHandlers.ImageEmbed)outputContext.ExhibitsHandler.GetHandler(ExhibitType.Image, scheme);
			imageHandler.PrepareToRender(image, scheme, ExhibitParent.Indexes);
			imageHandler.Render(html, imageRenderOptions, person);
		}

		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	}
}
