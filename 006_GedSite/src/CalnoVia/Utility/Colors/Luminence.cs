using System.Drawing;

namespace CalnoVia.Colors
{
    public static class Luminence
    {
        /// <summary>
        /// Black for a light colour and white for a dark one, judged by the luminance signal
        /// (0.299 R + 0.587 G + 0.114 B).
        /// </summary>
        public static Color GetContrastingColor(Color color)
        {
            double luminance = 0.299 * color.R + 0.587 * color.G + 0.114 * color.B;
            return luminance >= 128 ? Color.Black : Color.White;
        }
    }
}
