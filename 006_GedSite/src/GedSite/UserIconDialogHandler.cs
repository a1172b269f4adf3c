using System;
using System.IO;
using System.Reflection;
using CalnoVia.Properties;
using CalnoVia.PropertyControls;
using CalnoVia.Text;
using CalnoVia.Utility;

namespace GedSite
{
    /// <summary>
    /// Dialog handler for user icon dialog box to automate properties based on user input 
    /// or to bring up customized dialog boxes.
    /// </summary>
    public sealed class UserIconDialogHandler : IGroupDialogHandler
    {
        private readonly PropertiesContext _properties;
        public UserIconDialogHandler(PropertiesContext propertiesContext, string key, bool newItem)
        {
            _properties = propertiesContext;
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
            // Same copy-and-relativize rule as the silhouette handler, but without setting a
            // title.
            if (e.PropertyValue.Key.Equals("item-name-icon.image") && !string.IsNullOrEmpty(e.PropertyValue.Value))
            {
                string safeFileName = WebSafeFileName.SafeName(Path.GetFileName(e.PropertyValue.Value));
                string subfolder = _properties.Paths.GetSubfolder(e.PropertyValue.Value);
                if (subfolder.IsNullOrEmpty()) subfolder = GedSitePaths.UserImagesFolderName;
                string folder = Path.Combine(_properties.Paths.InputFolder(), subfolder);
                string filePath = Path.Combine(folder, safeFileName);

                Directory.CreateDirectory(folder);

                // A file outside the known input folders is copied in, overwriting any file of the
                // same name.
                if (!(filePath.Equals(e.PropertyValue.Value, StringComparison.OrdinalIgnoreCase)))
                {
                    // We didn't originally pick a picture from any of our well-known locations.
                    // We need to copy this file to an official locations.
                    DateTime creationTime = File.GetCreationTimeUtc(e.PropertyValue.Value);
                    File.Copy(e.PropertyValue.Value, filePath, overwrite: true);
                    // The copy keeps the source's creation time.
                    File.SetCreationTimeUtc(filePath, creationTime);
                }

                // The final destination is actually in our scheme.
                // Reset this to be the relative path to source folder.
                e.PropertyValue.Value = Path.Combine(subfolder, safeFileName);
            }
            log.Debug("Property {0} changed to {1}", e.PropertyValue.Key, e.PropertyValue.Value);
        }

        public void DialogClose(bool saving)
        {
        }

        private static readonly ILogger log = LogManager.GetLogger(MethodInfo.GetCurrentMethod());
    }
}
