/*
 * Adapts the shared site paths for book output: it sets static formats so exhibit and place pages
 * both land in the "ep" folder. It also creates a fresh temporary folder per instance as the book
 * root. Each base-path change recomputes the cache and input folders and creates an "OPS" folder
 * under that root, and the BookFolder and BookFile methods resolve names beneath it.
 */
using System.IO;
using GedSite;
using CalnoVia.Utility;

namespace GedcomPublisher
{
	class GedPubPaths : GedSitePaths
	{
		private readonly static ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());
        private readonly string outputBaseFolder;

        public GedPubPaths()
            : base()
        {
            // These are static members, so the values apply to every user of GedSitePaths in the
            // process, not just this instance.
            GedSitePaths.ExhibitPagesFolderHRef = "../ep/";
            GedSitePaths.ExhibitPagesFolderName = "ep";
            GedSitePaths.ExhibitPageNameFormat = "e{0}.xhtml";

            // For example, formatting with "ep" and 12 gives "../ep/pi12.xhtml".
            GedSitePaths.PlacePageUrlFormat = "../{0}/pi{1}.xhtml";
            GedSitePaths.PlacePagesFolderHRef = "../ep/";
            GedSitePaths.PlacePagesFolderName = "ep";
            GedSitePaths.PlacePageFilenameFormat = "pi{0}.xhtml";
            
            outputBaseFolder = GetOutputBaseFolder();
        }

        protected override void OnBasePathChange()
        {
            cacheFolder = BasePath + kCacheFolderSuffix;
            inputFolder = BasePath + kInputFolderSuffix;
            // Combines with outputBaseFolder, so it depends on the constructor having assigned
            // that field.
            outputFolder = Path.Combine(outputBaseFolder, "OPS");
            Directory.CreateDirectory(outputFolder);
            
            log.Info("Output base folder = '{0}'", outputBaseFolder);
        }

        private static string GetOutputBaseFolder()
        {
            // The random name gives each instance its own new folder under the system temp path.
            string tmpFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tmpFolder);
            return tmpFolder;
        }

        public string BookFolder()
        {
            return outputBaseFolder;
        }

        public string BookFolder(string subfolder)
        {
            return Path.Combine(outputBaseFolder, subfolder);
        }

        public string BookFile(string filename)
        {
            return Path.Combine(outputBaseFolder, filename);
        }

        public string BookFile(string subfolder, string filename)
        {
            // For example, subfolder "OPS" and file "a.xhtml" give <root>/OPS/a.xhtml.
            return Path.Combine(outputBaseFolder, subfolder, filename);
        }
    }
}
