/*
 * Makes an overlay glyph opaque inside its outline. The glyph is drawn on a transparent bitmap;
 * the transparent pixels that can be reached from the bitmap's edge are outside the glyph, and
 * the rest are its holes. Holes are filled with the hole colour, and the glyph's partly
 * transparent pixels that are not outside are blended onto the edge colour, so that the overlay,
 * drawn over an icon, hides the parts of the icon under it.
 */
namespace FlatCake.Controls;

/// <summary>
/// Fills the inside of an overlay glyph.
/// </summary>
public sealed class OverlayBitmapHole
{
    private const int kOpaqueAlpha = 128;

    /// <summary>
    /// Returns a copy of <paramref name="bitmap"/> with the holes of its glyph filled.
    /// </summary>
    /// <param name="bitmap">Glyph on a transparent background.</param>
    /// <param name="holeColor">Colour of the transparent pixels inside the glyph.</param>
    /// <param name="edgeColor">Colour that the glyph's partly transparent pixels are blended onto.</param>
    /// <returns>A new image (must call Dispose() on it).</returns>
    public Image FillHolePixels(Bitmap bitmap, Color holeColor, Color edgeColor)
    {
        var result = new Bitmap(bitmap);
        int width = result.Width, height = result.Height;
        var outside = new bool[width, height];
        var queue = new Queue<Point>();

        for (int x = 0; x < width; x++)
        {
            Visit(x, 0);
            Visit(x, height - 1);
        }
        for (int y = 0; y < height; y++)
        {
            Visit(0, y);
            Visit(width - 1, y);
        }
        while (queue.Count > 0)
        {
            var p = queue.Dequeue();
            Visit(p.X - 1, p.Y);
            Visit(p.X + 1, p.Y);
            Visit(p.X, p.Y - 1);
            Visit(p.X, p.Y + 1);
        }

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                var pixel = result.GetPixel(x, y);
                if (outside[x, y] || pixel.A == 255)
                {
                    continue;
                }
                result.SetPixel(x, y, pixel.A == 0 ? holeColor : Blend(pixel, edgeColor));
            }
        }
        return result;

        // Marks a see-through pixel as outside and queues it so that its neighbours are visited.
        void Visit(int x, int y)
        {
            if (x < 0 || y < 0 || x >= width || y >= height || outside[x, y] ||
                result.GetPixel(x, y).A >= kOpaqueAlpha)
            {
                return;
            }
            outside[x, y] = true;
            queue.Enqueue(new Point(x, y));
        }
    }

    private static Color Blend(Color pixel, Color under)
    {
        int a = pixel.A;
        return Color.FromArgb(
            (pixel.R * a + under.R * (255 - a)) / 255,
            (pixel.G * a + under.G * (255 - a)) / 255,
            (pixel.B * a + under.B * (255 - a)) / 255);
    }
}
