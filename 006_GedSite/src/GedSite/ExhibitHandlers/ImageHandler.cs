/*
 * Base for image exhibit handlers that can shrink image files while copying them to the site's
 * exhibit folder. When the optimize option is on, CopyExhibitFile asks ImageOptimize for a new
 * file. If one was made, it returns a copy of the exhibit with the new size and sets SiteFileName
 * to the new name; otherwise the file is copied unchanged. GetExhibitForOutputFile reads the
 * dimensions from the file already in the output folder.
 */
using CalnoVia.Genealogy;
using CalnoVia.Imaging;

namespace GedSite.ExhibitHandlers
{
    internal abstract class ImageHandler : ExhibitHandler
    {
        /// <summary>
        /// Null when exhibits.optimize-image-files is off, which makes CopyExhibitFile use the base
        /// class copy.
        /// </summary>
        private readonly ImageOptimize _imageOptimize;

        public ImageHandler(OutputContext outputContext, FileCopier fileCopier)
            : base(outputContext, fileCopier)
        {
            if (outputContext.File.GetValueBoolean("exhibits.optimize-image-files"))
                _imageOptimize = new ImageOptimize(outputContext);
        }

        protected override Exhibit CopyExhibitFile(Exhibit exhibit, string outputFileName)
        {
            if (_imageOptimize == null)
                return base.CopyExhibitFile(exhibit, outputFileName);
            OptimizeResults result = _imageOptimize.Optimize(exhibit.FilePath, outputFileName);
            if (result.Modified)
            {
                // A shallow copy is changed, so the passed-in exhibit keeps its recorded
                // dimensions.
                var imageExhibit = (ImageExhibit)exhibit.ShallowCopy();
                imageExhibit.UpdateDimensions(result.Width, result.Height);
                // The optimizer may choose a different output name, so the site must refer to
                // result.FileName.
                SiteFileName = result.FileName;
                return imageExhibit;
            }
            // If the optimize failed or chose not to handle, do the standard work.
            fileCopier.Copy(exhibit.FilePath, GedSitePaths.ExhibitFolderName, outputFileName, false);
            return exhibit;
        }

        protected override Exhibit GetExhibitForOutputFile(Exhibit exhibit, string outputFile)
        {
            // There exist cases where the image size does change, and it should show here, not 1x1.
            var imageExhibit = (ImageExhibit)exhibit.ShallowCopy();
            // Dimensions come from the copy in the exhibit output folder, not from the input file.
            var imageMetadata = new ImageMetadata(System.IO.Path.Combine(ExhibitFolderPath, outputFile));
            imageExhibit.UpdateDimensions(imageMetadata.Width, imageMetadata.Height);
            return imageExhibit;
        }
    }
}
