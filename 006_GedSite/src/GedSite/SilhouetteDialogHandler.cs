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
    /// Dialog handler for silhouette dialog box to automate properties based on user input 
    /// or to bring up customized dialog boxes.
    /// </summary>
    public sealed class SilhouetteDialogHandler : IGroupDialogHandler
    {
        private readonly PropertiesContext _pc;
        public SilhouetteDialogHandler(PropertiesContext propertiesContext, string key, bool newItem)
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
            // Only the image property is handled. All other changes are just logged.
            if (e.PropertyValue.Key.Equals("pe-item-silhouette.image") && !string.IsNullOrEmpty(e.PropertyValue.Value))
            {
                // The name is made web-safe, so the stored file name can differ from the one
                // picked.
                string safeFileName = WebSafeFileName.SafeName(Path.GetFileName(e.PropertyValue.Value));
                string subfolder = _pc.Paths.GetSubfolder(e.PropertyValue.Value);
                // A file picked from outside the known folders goes to the user images folder.
                if (subfolder.IsNullOrEmpty()) subfolder = GedSitePaths.UserImagesFolderName;
                string folder = Path.Combine(_pc.Paths.InputFolder(), subfolder);
                string filePath = Path.Combine(folder, safeFileName);

                Directory.CreateDirectory(folder);

                // A case-insensitive match means the file is already in place. Otherwise it is
                // copied, overwriting any file of the same name.
                if (!(filePath.Equals(e.PropertyValue.Value, StringComparison.OrdinalIgnoreCase)))
                {
                    // We didn't originally pick a picture from any of our well-known locations.
                    // We need to copy this file to an official locations.
                    DateTime creationTime = File.GetCreationTimeUtc(e.PropertyValue.Value);
                    File.Copy(e.PropertyValue.Value, filePath, overwrite: true);
                    // Keeps the source's creation time on the copy, since File.Copy does not
                    // preserve it.
                    File.SetCreationTimeUtc(filePath, creationTime);
                }

                // The final destination is actually in our scheme.
                // Reset this to be the relative path to source folder.
                e.PropertyValue.Value = Path.Combine(subfolder, safeFileName);

                // An existing title is left alone. An empty title is filled with the file name.
                if (((PropertiesControl)_pc.PropertiesControl).GetValueString("item.title").IsNullOrEmpty())
                {
                    ((PropertiesControl)_pc.PropertiesControl).SetPropertyValue("item.title", safeFileName);
                }
            }
            log.Debug("Property {0} changed to {1}", e.PropertyValue.Key, e.PropertyValue.Value);
        }

        public void DialogClose(bool saving)
        {
        }

        private static readonly ILogger log = LogManager.GetLogger(MethodInfo.GetCurrentMethod());
    }
}
