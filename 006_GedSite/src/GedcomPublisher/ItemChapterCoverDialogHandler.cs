/*
 * Copies a newly chosen cover image into the user images input folder as "cover.jpg" and stores
 * its relative path as the property value. On a saving close with an empty value, it deletes that
 * copied file.
 */
using System;
using System.IO;
using GedSite;
using CalnoVia.Properties;
using CalnoVia.Utility;

namespace GedcomPublisher
{
	public class ItemChapterCoverDialogHandler : IGroupDialogHandler
    {
		private readonly static ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());
		
		private const string kImageName = "cover.jpg";
		readonly private PropertiesContext _pc;
		
        public ItemChapterCoverDialogHandler(PropertiesContext propertiesContext, string key, bool newItem)
		{
			_pc = propertiesContext;
		}

        public bool CanSave()
        {
            return true;
        }

        public void DialogOpen()
        {
        }

		public void PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
        	if (e.PropertyValue.Key.Equals("item.image-jpeg"))
        	{
				// An empty value is ignored here; deletion is left to DialogClose, so cancelling
				// the dialog keeps the existing file.
				if (!String.IsNullOrEmpty(e.PropertyValue.Value))
				{
					string newFilePath = UserImageDialogHandler.CopyImageToInputFolder(_pc, e.PropertyValue.Value, kImageName);
					// The property now holds the relative path of the copy instead of the
					// originally picked location.
					e.PropertyValue.Value = _pc.Paths.RelativePath(newFilePath);
					
					log.Debug("Property {0} changed to '{1}'", e.PropertyValue.Key, e.PropertyValue.Value);
				}
        	}
        }

        public void DialogClose(bool saving)
        {
        	// Only a saving close checks the stored value; a cancelled dialog leaves files
        	// untouched.
        	if (saving)
			{
				string value = _pc.File.GetValueString(_pc.ParentElement, "item.image-jpeg");
				if (string.IsNullOrEmpty(value))
				{	// ensure cover image files are deleted if the property value has been cleared
					value = Path.Combine(_pc.Paths.InputFile(GedSitePaths.UserImagesFolderName, kImageName));
					if (File.Exists(value))
					{
						File.Delete(value);
					}
				}
			}
        }
	}
}
