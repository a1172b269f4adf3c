using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace CalnoVia.Imaging
{
    /// <summary>
    /// Loading, scaling and saving for the imaging classes. Files are read through streams with
    /// the path's separators mapped, because GDI+ under Mono maps no Windows paths.
    /// </summary>
    internal static class ImageFile
    {
        internal static string MapPath(string path)
        {
            return Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }

        internal static bool IsJpeg(string path)
        {
            string extension = Path.GetExtension(path).ToLowerInvariant();
            return extension == ".jpg" || extension == ".jpeg";
        }

        /// <summary>Loads a copy of the image, so the file is not held open.</summary>
        internal static Bitmap Load(string path)
        {
            using FileStream stream = File.OpenRead(MapPath(path));
            using Image image = Image.FromStream(stream);
            return new Bitmap(image);
        }

        /// <summary>Draws the image at the new size; a background fills what the image leaves transparent.</summary>
        internal static Bitmap Resize(Image image, int width, int height, Color background)
        {
            var bitmap = new Bitmap(System.Math.Max(1, width), System.Math.Max(1, height));
            using Graphics g = Graphics.FromImage(bitmap);
            g.Clear(background);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.DrawImage(image, 0, 0, bitmap.Width, bitmap.Height);
            return bitmap;
        }

        /// <summary>Saves in the format the extension names: JPEG at the given quality, else GIF, BMP, TIFF or PNG.</summary>
        internal static void Save(Image image, string path, long jpegQuality = 90)
        {
            path = MapPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            if (IsJpeg(path))
            {
                File.WriteAllBytes(path, ToJpeg(image, jpegQuality));
                return;
            }
            ImageFormat format = Path.GetExtension(path).ToLowerInvariant() switch
            {
                ".gif" => ImageFormat.Gif,
                ".bmp" => ImageFormat.Bmp,
                ".tif" or ".tiff" => ImageFormat.Tiff,
                _ => ImageFormat.Png,
            };
            image.Save(path, format);
        }

        internal static byte[] ToJpeg(Image image, long quality)
        {
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            using var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
            using var stream = new MemoryStream();
            image.Save(stream, codec, parameters);
            return stream.ToArray();
        }
    }
}
