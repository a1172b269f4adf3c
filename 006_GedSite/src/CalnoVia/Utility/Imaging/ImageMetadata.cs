using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using CalnoVia.Utility;

namespace CalnoVia.Imaging
{
    /// <summary>
    /// The size of an image file and the caption embedded in it: the EXIF image description, else
    /// the Windows title or comment.
    /// </summary>
    public class ImageMetadata
    {
        private const int kImageDescription = 0x010E;
        private const int kXpTitle = 0x9C9B;
        private const int kXpComment = 0x9C9C;

        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        /// <summary>Reads the file; one that cannot be read is logged and gives size 0 and no caption.</summary>
        public ImageMetadata(string filePath)
        {
            FilePath = filePath;
            Caption = string.Empty;
            try
            {
                using FileStream stream = File.OpenRead(ImageFile.MapPath(filePath));
                using Image image = Image.FromStream(stream, false, false);
                Width = image.Width;
                Height = image.Height;
                Caption = GetText(image, kImageDescription, Encoding.UTF8)
                    ?? GetText(image, kXpTitle, Encoding.Unicode)
                    ?? GetText(image, kXpComment, Encoding.Unicode)
                    ?? string.Empty;
            }
            catch (Exception ex) when (ex is IOException || ex is ArgumentException || ex is UnauthorizedAccessException)
            {
                log.Warn("Unable to read image '{0}': {1}", filePath, ex.Message);
            }
        }

        public string FilePath { get; }

        public int Width { get; }

        public int Height { get; }

        public string Caption { get; }

        private static string GetText(Image image, int id, Encoding encoding)
        {
            if (!image.PropertyIdList.Contains(id))
            {
                return null;
            }
            string text = encoding.GetString(image.GetPropertyItem(id).Value).TrimEnd('\0').Trim();
            return text.Length == 0 ? null : text;
        }
    }
}
