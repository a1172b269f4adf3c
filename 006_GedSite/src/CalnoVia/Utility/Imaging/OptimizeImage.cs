using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using CalnoVia.Utility;

namespace CalnoVia.Imaging
{
    /// <summary>
    /// Writes smaller copies of images into an output folder: an image larger than the target
    /// width or height is scaled down to fit, and one whose file is longer than the target length
    /// is saved as JPEG at falling quality until it fits. Results are kept in the cache folder,
    /// keyed by the source file and the targets, so an unchanged image is done once.
    /// </summary>
    public class OptimizeImage
    {
        private const long kFirstQuality = 90;
        private const long kLowestQuality = 40;

        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        private readonly string _outputFolder;

        public OptimizeImage(string outputFolder)
        {
            _outputFolder = outputFolder;
        }

        /// <summary>The file length to aim for, in bytes; 0 for none.</summary>
        public int TargetLength { get; set; }

        /// <summary>The largest width; 0 for none.</summary>
        public int TargetWidth { get; set; }

        /// <summary>The largest height; 0 for none.</summary>
        public int TargetHeight { get; set; }

        /// <summary>When true only JPEG files are optimized; otherwise PNG, BMP and TIFF files are converted to JPEG too.</summary>
        public bool JpegOnly { get; set; }

        public string CacheDirectory { get; set; }

        /// <summary>
        /// Optimizes <paramref name="inputPath"/> into <paramref name="outputFileName"/> in the output
        /// folder. Not modified when the image needs nothing, is of another kind, or cannot be read.
        /// </summary>
        public OptimizeResults Optimize(string inputPath, string outputFileName)
        {
            var notModified = new OptimizeResults(false, outputFileName, 0, 0, 0);
            string sourcePath = ImageFile.MapPath(inputPath);
            string extension = Path.GetExtension(sourcePath).ToLowerInvariant();
            bool isJpeg = ImageFile.IsJpeg(sourcePath);
            bool convertible = extension == ".png" || extension == ".bmp" || extension == ".tif" || extension == ".tiff";
            if (!File.Exists(sourcePath) || !(isJpeg || (convertible && !JpegOnly)))
            {
                return notModified;
            }

            string fileName = isJpeg ? outputFileName : Path.ChangeExtension(outputFileName, ".jpg");
            string outputPath = ImageFile.MapPath(Path.Combine(_outputFolder, fileName));
            try
            {
                string cachePath = GetCachePath(sourcePath);
                if (cachePath != null && File.Exists(cachePath))
                {
                    return Copy(cachePath, outputPath, fileName);
                }

                long length = new FileInfo(sourcePath).Length;
                using Bitmap image = ImageFile.Load(sourcePath);
                bool tooLarge = (TargetWidth > 0 && image.Width > TargetWidth) || (TargetHeight > 0 && image.Height > TargetHeight);
                bool tooLong = TargetLength > 0 && length > TargetLength;
                if (!tooLarge && !tooLong)
                {
                    return notModified;
                }

                var frame = new ImageSize(TargetWidth > 0 ? TargetWidth : image.Width, TargetHeight > 0 ? TargetHeight : image.Height);
                ImageSize size = frame.ResizeShrinkOnly(image.Width, image.Height);
                using Bitmap scaled = ImageFile.Resize(image, size.Width, size.Height, Color.White);
                byte[] bytes = Encode(scaled);
                if (!tooLarge && bytes.Length >= length)
                {
                    // Saving again gained nothing.
                    return notModified;
                }

                if (cachePath == null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(outputPath));
                    File.WriteAllBytes(outputPath, bytes);
                    return new OptimizeResults(true, fileName, scaled.Width, scaled.Height, bytes.Length);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
                File.WriteAllBytes(cachePath, bytes);
                return Copy(cachePath, outputPath, fileName);
            }
            catch (Exception ex) when (ex is IOException || ex is ArgumentException || ex is ExternalException || ex is UnauthorizedAccessException)
            {
                log.Warn("Unable to optimize '{0}': {1}", inputPath, ex.Message);
                return notModified;
            }
        }

        /// <summary>JPEG at falling quality until the data fits the target length or the lowest quality is reached.</summary>
        private byte[] Encode(Image image)
        {
            long quality = kFirstQuality;
            byte[] bytes = ImageFile.ToJpeg(image, quality);
            while (TargetLength > 0 && bytes.Length > TargetLength && quality > kLowestQuality)
            {
                quality -= 10;
                bytes = ImageFile.ToJpeg(image, quality);
            }
            return bytes;
        }

        private static OptimizeResults Copy(string cachePath, string outputPath, string fileName)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(outputPath));
            File.Copy(cachePath, outputPath, true);
            var metadata = new ImageMetadata(outputPath);
            return new OptimizeResults(true, fileName, metadata.Width, metadata.Height, new FileInfo(outputPath).Length);
        }

        /// <summary>A file in the cache folder named by a hash of the source path, its time and length, and the targets.</summary>
        private string GetCachePath(string sourcePath)
        {
            if (string.IsNullOrEmpty(CacheDirectory))
            {
                return null;
            }
            var file = new FileInfo(sourcePath);
            string key = string.Join("|", file.FullName, file.LastWriteTimeUtc.Ticks, file.Length, TargetLength, TargetWidth, TargetHeight);
            using var sha = SHA1.Create();
            string hash = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(key))).Replace("-", string.Empty);
            return Path.Combine(ImageFile.MapPath(CacheDirectory), "optimized", hash + ".jpg");
        }
    }
}
