using System;
using System.IO;
using System.Linq;

namespace CalnoVia.Text
{
    /// <summary>
    /// Image codes name the images of a site: a code is the file name of an image in a folder, with or
    /// without its extension ("logo" finds "logo.png").
    /// </summary>
    public static class ImageCode
    {
        private static readonly string[] _imageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".svg", ".bmp", ".webp" };

        /// <summary>The path of the image in the folder that the code names, or an empty string.</summary>
        public static string GetFilePath(string folderPath, string imageCode)
        {
            if (string.IsNullOrEmpty(folderPath) || string.IsNullOrEmpty(imageCode) || !Directory.Exists(folderPath))
            {
                return string.Empty;
            }
            string path = Path.Combine(folderPath, imageCode);
            if (File.Exists(path))
            {
                return path;
            }
            return Directory.EnumerateFiles(folderPath)
                .FirstOrDefault(file => Path.GetFileNameWithoutExtension(file).Equals(imageCode, StringComparison.OrdinalIgnoreCase)
                    && _imageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant())) ?? string.Empty;
        }
    }
}
