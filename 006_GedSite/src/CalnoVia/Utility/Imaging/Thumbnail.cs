using System.Drawing;
using System.IO;

namespace CalnoVia.Imaging
{
    public static class Thumbnail
    {
        /// <summary>
        /// Writes a copy of the image at <paramref name="size"/> into <paramref name="toFolder"/>,
        /// named after the source and the size ("photo-200x150.jpg"; images other than JPEG become
        /// PNG), unless an up-to-date one is there. Returns the file name.
        /// </summary>
        public static string Create(string fromPath, string toFolder, ImageSize size)
        {
            string sourcePath = ImageFile.MapPath(fromPath);
            string extension = ImageFile.IsJpeg(sourcePath) ? Path.GetExtension(sourcePath) : ".png";
            string fileName = $"{Path.GetFileNameWithoutExtension(sourcePath)}-{size.Width}x{size.Height}{extension}";
            string thumbPath = Path.Combine(ImageFile.MapPath(toFolder), fileName);

            if (!File.Exists(thumbPath) || File.GetLastWriteTimeUtc(thumbPath) < File.GetLastWriteTimeUtc(sourcePath))
            {
                using Bitmap image = ImageFile.Load(sourcePath);
                using Bitmap thumb = ImageFile.Resize(image, size.Width, size.Height, ImageFile.IsJpeg(sourcePath) ? Color.White : Color.Transparent);
                ImageFile.Save(thumb, thumbPath);
            }
            return fileName;
        }
    }
}
