using System.Drawing;

namespace CalnoVia.Imaging
{
    public static class CropImage
    {
        /// <summary>
        /// Saves the part of the image inside <paramref name="cropArea"/> (pixels, clipped to the
        /// image) to <paramref name="outputPath"/>, in the format its extension names.
        /// </summary>
        public static void ToFile(string sourcePath, Rectangle cropArea, string outputPath)
        {
            using Bitmap image = ImageFile.Load(sourcePath);
            Rectangle area = Rectangle.Intersect(cropArea, new Rectangle(Point.Empty, image.Size));
            using Bitmap cropped = image.Clone(area, image.PixelFormat);
            ImageFile.Save(cropped, outputPath);
        }
    }
}
