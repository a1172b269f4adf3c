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
    /// Dialog handler for user include dialog box to automate properties based on user input 
    /// or to bring up customized dialog boxes.
    /// </summary>
    public sealed class UserIncludeDialogHandler : IGroupDialogHandler
    {
        private readonly PropertiesContext _pc;
        private readonly string _sectionName;
        private bool _fileChanged;
        private string _filePath;

        public UserIncludeDialogHandler(PropertiesContext propertiesContext, string key, bool newItem)
        {
            _pc = propertiesContext;
            _sectionName = propertiesContext.GetName(key);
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
            // Choosing a file only marks it for copying. The copy itself waits until the dialog is
            // saved.
            if (e.PropertyValue.Key.EqualsIgnoreCase("item-include.filepath"))
            {
                _fileChanged = true;
                _filePath = e.PropertyValue.Value;
                string filename = Path.GetFileName(_filePath);
                ((PropertiesControl)_pc.PropertiesControl).SetPropertyValue("item.title", _sectionName + " " + filename);
            }
            else if (e.PropertyValue.Key.EqualsIgnoreCase("item-include.copy-to-include-folder") &&
                     e.PropertyValue.Value.Equals("1"))
            {
                string relativePath = ((PropertiesControl)_pc.PropertiesControl).GetValueString("item-include.filepath");
                string includePath = _pc.Paths.InputFolder(GedSitePaths.IncludeFolderName);
                // A path already under the include folder needs no copy.
                if (!relativePath.StartsWith(includePath))
                {
                    _fileChanged = true;
                    _filePath = relativePath;
                }
            }
        }

        public void DialogClose(bool saving)
        {
            // Copies only on save, when a file was chosen or the copy flag was set, and the flag
            // is still on at close.
            if (saving && _fileChanged &&
                ((PropertiesControl)_pc.PropertiesControl).GetValueBoolean("item-include.copy-to-include-folder"))
            {
                // We didn't originally pick a file from any of our well-known locations.
                // We need to copy this file to an official location.
                CopyToIncludeFolder(_filePath);
            }
        }

        private void CopyToIncludeFolder(string filePath)
        {
            string filename = Path.GetFileName(filePath);
            string folder = _pc.Paths.InputFolder(GedSitePaths.IncludeFolderName);
            string newPath = Path.Combine(folder, filename);

            Directory.CreateDirectory(folder);
            // Case-insensitive comparison. A path that differs only in case is treated as the same
            // file and is not copied over itself.
            if (!(newPath.Equals(filePath, StringComparison.OrdinalIgnoreCase)))
            {
                log.Info($"Copying '{filePath}' to '{newPath}'");
                DateTime creationTime = File.GetCreationTimeUtc(filePath);
                File.Copy(filePath, newPath, overwrite: true);
                File.SetCreationTimeUtc(newPath, creationTime);
            }

            // Stores the path relative to the input folder, so the saved value no longer points at
            // the original location.
            string inputPath = Path.Combine(GedSitePaths.IncludeFolderName, filename);
            _pc.File.SetPropertyValue(_pc.ParentElement, "item-include.filepath", inputPath);
        }

        private static readonly ILogger log = LogManager.GetLogger(MethodInfo.GetCurrentMethod());
    }
}
