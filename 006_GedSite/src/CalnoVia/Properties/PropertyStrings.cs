using System.Linq;
using System.IO;
using System.Reflection;
using CalnoVia.Utility;
using CalnoVia.Xml;

namespace CalnoVia.Properties
{
    /// <summary>
    /// Applies the book's wording of a language (the strings-* values) as the defaults of their
    /// definitions: the program's file, then the user's edits for all projects, then the project's own.
    /// </summary>
    public class PropertyStrings
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        /// <summary>Kept for the caller that sets it; nothing is converted here.</summary>
        public IXmlConverter Converter { get; set; }

        public void ApplyStrings(PropertiesContext propertiesContext, string language)
        {
            string folder = Path.Combine(propertiesContext.FolderSet.Folders.First(), "Languages");
            foreach (string path in new StringsFilePreparer(propertiesContext, language, folder).GetPropertyFiles())
            {
                ApplyStringsFile(propertiesContext, path);
            }
        }

        public void ApplyStringsFile(PropertiesContext propertiesContext, string filePath)
        {
            log.Debug("Applying strings '{0}'", filePath);
            Localizer.Apply(propertiesContext.Definitions, filePath, "v", true);
        }
    }
}
