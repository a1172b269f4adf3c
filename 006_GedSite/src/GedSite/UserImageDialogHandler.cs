/*
 * Handles the dialog for a user image item. It keeps the image caption property matched to the
 * caption embedded in the image file, when use-embedded-caption is set. A newly chosen image is
 * copied into the user images input folder, and the item stores the relative path to that copy.
 * Before the controls load, values are read and written in the properties file under the parent
 * element; afterwards they go through the PropertiesControl.
 */
using CalnoVia.Genealogy;
using CalnoVia.Imaging;
using CalnoVia.PropertyControls;
using CalnoVia.Properties;
using CalnoVia.Utility;
using System;
using System.IO;
using System.Reflection;

namespace GedSite
{
	public class UserImageDialogHandler : IGroupDialogHandler
	{
		private readonly PropertiesContext _pc;
		private readonly IRelativePaths _paths;

		public UserImageDialogHandler(PropertiesContext propertiesContext, string key, bool newItem)
		{
			_pc = propertiesContext;
			_paths = propertiesContext.Paths;
			// Controls are not loaded yet at construction, so any embedded caption is written
			// straight into the properties file.
			GetCaptionFromImage(false);
		}

		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

		public bool CanSave()
		{
			return true;
		}

		private void GetCaptionFromImage(bool controlsLoaded)
		{
			var imageHref = _pc.File.GetValueString(_pc.ParentElement, "item.image");

			if (!string.IsNullOrEmpty(imageHref))
			{
				var imageFilePath = _pc.Paths.InputFolder(imageHref);
				GetCaptionFromImage(imageFilePath, controlsLoaded);
			}
		}

		private void GetCaptionFromImage(string imageFilePath, bool controlsLoaded)
		{
			// Requires the use-embedded-caption flag, read from the file with a default of false,
			// and an existing image file.
			if (GetUseEmbeddedCaption(controlsLoaded) && File.Exists(imageFilePath))
			{
				var metadata = new ImageMetadata(imageFilePath);

				if (controlsLoaded)
				{
					((PropertiesControl)_pc.PropertiesControl)
						.SetPropertyValue("item.image-caption", metadata.Caption);
				}
				else
				{
					_pc.File.SetPropertyValue(_pc.ParentElement,
						"item.image-caption", metadata.Caption);
				}
			}
		}

		private bool GetUseEmbeddedCaption(bool controlsLoaded)
		{
			if (controlsLoaded)
			{
				return ((PropertiesControl)_pc.PropertiesControl)
					.GetValueBoolean("item.use-embedded-caption");
			}
			else
			{
				return _pc.File.GetValueBoolean(_pc.ParentElement,
					"item.use-embedded-caption", false);
			}
		}

		public void DialogOpen()
		{
		}

		public void PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			if (e.PropertyValue.Key.Equals("item.image") && !String.IsNullOrEmpty(e.PropertyValue.Value))
			{
				var copiedImageFilePath = CopyImageToInputFolder(_pc, e.PropertyValue.Value);
				// Rewrites the event value so that the stored value is the copy's relative path,
				// not the path the user picked.
				e.PropertyValue.Value = _paths.RelativePath(copiedImageFilePath);
				GetCaptionFromImage(copiedImageFilePath, true);
			}
			else if (e.PropertyValue.Key.Equals("item.use-embedded-caption"))
			{
				GetCaptionFromImage(true);
			}

			log.Debug("Property {0} changed to {1}",
				e.PropertyValue.Key, e.PropertyValue.Value);
		}

		public void DialogClose(bool saving)
		{
		}

		public static string CopyImageToInputFolder(PropertiesContext propertiesContext,
			string imagePath, string fileName = "")
		{
			if (string.IsNullOrEmpty(fileName))
			{
				fileName = Path.GetFileName(imagePath);
			}

			// The name is made web safe. Two images that map to the same safe name overwrite each
			// other, because File.Copy is called with overwrite true.
			fileName = WebSafeFileName.SafeName(fileName);
			var folderPath = propertiesContext.Paths.InputFolder(GedSitePaths.UserImagesFolderName);
			var copiedImageFilePath = Path.Combine(folderPath, fileName);
			Directory.CreateDirectory(folderPath);

			// Skips the copy when the image is already at the target path, compared ignoring case,
			// so a file is never copied onto itself.
			if (!copiedImageFilePath.Equals(imagePath, StringComparison.OrdinalIgnoreCase))
			{
				// Gives the copy the source's UTC creation time, not the time it was copied.
				var creationTime = File.GetCreationTimeUtc(imagePath);
				File.Copy(imagePath, copiedImageFilePath, true);
				File.SetCreationTimeUtc(copiedImageFilePath, creationTime);
			}

			return copiedImageFilePath;
		}
	}
}
