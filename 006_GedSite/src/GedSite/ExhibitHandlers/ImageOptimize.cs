/*
 * Wraps OptimizeImage with size targets read from the property file. It writes optimized images
 * into the site's exhibit output folder, keeps a cache folder, and logs each file it changed.
 */
using System.Reflection;
using CalnoVia.Imaging;
using CalnoVia.Utility;

namespace GedSite.ExhibitHandlers
{
    internal sealed class ImageOptimize
    {
        private readonly OptimizeImage _optimizeImage;

        public ImageOptimize(OutputContext outputContext)
        {
            var gedSitePaths = (GedSitePaths)outputContext.PropertiesContext.Paths;
            // The cache folder is created before use; CreateDirectory does nothing if the folder
            // already exists.
            System.IO.Directory.CreateDirectory(gedSitePaths.CacheFolder());
            string outputFolder = outputContext.PropertiesContext.Paths.OutputFolder(GedSitePaths.ExhibitFolderName);
            _optimizeImage = new OptimizeImage(outputFolder)
            {
                TargetLength = outputContext.File.GetValueInt("exhibits.optimize-length") * 1024,
                TargetWidth = outputContext.File.GetValueInt("exhibits.optimize-width"),
                TargetHeight = outputContext.File.GetValueInt("exhibits.optimize-height"),
                JpegOnly = false,
                CacheDirectory = gedSitePaths.CacheFolder()
            };
        }

        public OptimizeResults Optimize(string inputPath, string outputFileName)
        {
            OptimizeResults result = _optimizeImage.Optimize(inputPath, outputFileName);
            if (result.Modified)
                log.Info("{0} => {1} {2}", inputPath, result.FileName, result);
            return result;
        }

        private static readonly ILogger log = LogManager.GetLogger(MethodInfo.GetCurrentMethod());
    }
}
