using System.Collections.Generic;
using System.IO;
using System.Xml;
using CalnoVia.Utility;

namespace CalnoVia.Properties
{
    /// <summary>
    /// Finds the copies of an external property file of a language: the program's own (system), the
    /// user's for all projects (global) and the one beside the current project or data file (local).
    /// </summary>
    public class ExternalPropertyFilePreparer
    {
        private bool _created;

        public ExternalPropertyFilePreparer(PropertiesContext propertiesContext, string language)
        {
            PropertiesContext = propertiesContext;
            Language = language;
        }

        protected PropertiesContext PropertiesContext { get; }

        protected string Language { get; }

        /// <summary>The path of the file handed out by <see cref="GetFile"/>.</summary>
        public string OriginalFilePath { get; protected set; }

        /// <summary>The file of the program; a preparer with no such file returns null.</summary>
        protected virtual string SystemFilePath => null;

        protected virtual string GlobalFilePath => null;

        protected virtual string LocalFilePath => null;

        /// <summary>Maps a menu tag ("…-global", "…-local") to its scope; anything else is the user's.</summary>
        public static ExternalPropertyFileScope GetScope(string tag)
        {
            if (tag.EndsWith("global", System.StringComparison.OrdinalIgnoreCase))
            {
                return ExternalPropertyFileScope.Global;
            }

            return tag.EndsWith("local", System.StringComparison.OrdinalIgnoreCase)
                ? ExternalPropertyFileScope.Local
                : ExternalPropertyFileScope.User;
        }

        /// <summary>
        /// Returns the file of the scope to edit; a missing one is made empty (the root element of the
        /// system file without its values), so that it holds only what the user changes.
        /// </summary>
        public virtual string GetFile(ExternalPropertyFileScope scope)
        {
            string path = scope == ExternalPropertyFileScope.Local ? LocalFilePath : GlobalFilePath;
            if (string.IsNullOrEmpty(path))
            {
                throw new IOException($"No {scope} file for language '{Language}'");
            }

            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                if (File.Exists(SystemFilePath))
                {
                    var document = new XmlDocument();
                    document.Load(SystemFilePath);
                    document.DocumentElement.IsEmpty = true;
                    document.Save(path);
                }
                else
                {
                    File.WriteAllText(path, "<p lang=\"" + Language + "\"/>");
                }
                _created = true;
            }

            OriginalFilePath = path;
            return path;
        }

        /// <summary>Removes a file made by <see cref="GetFile"/> when the edit was not saved.</summary>
        public void CleanUp(bool saved)
        {
            if (_created && !saved && File.Exists(OriginalFilePath))
            {
                File.Delete(OriginalFilePath);
            }
            _created = false;
        }

        /// <summary>The files under the scope's file that exist (system, then global for the local file), in the order they apply.</summary>
        public List<string> GetBaseFiles(ExternalPropertyFileScope scope)
        {
            var files = GetPropertyFiles();
            files.Remove(LocalFilePath);
            if (scope != ExternalPropertyFileScope.Local)
            {
                files.Remove(GlobalFilePath);
            }
            return files;
        }

        /// <summary>The files that exist, to be applied in this order: system, global, local.</summary>
        public List<string> GetPropertyFiles()
        {
            var files = new List<string>();
            foreach (string path in new[] { SystemFilePath, GlobalFilePath, LocalFilePath })
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    files.Add(path);
                }
            }
            return files;
        }

        protected static string GetUserLanguagesFile(string fileName)
        {
            return Path.Combine(ApplicationInformation.UserApplicationFolder, "Languages", fileName);
        }
    }
}
