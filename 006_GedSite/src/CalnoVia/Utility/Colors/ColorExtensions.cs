using System;
using System.Drawing;

namespace CalnoVia.Colors
{
    public static class ColorExtensions
    {
        /// <summary>The colour as six upper-case hex digits without '#', e.g. "FF8C00".</summary>
        public static string ToHex(this Color color)
        {
            return $"{color.R:X2}{color.G:X2}{color.B:X2}";
        }

        /// <summary>The colour a CSS colour string names; see <see cref="CssColor.GetColor"/>.</summary>
        public static Color GetColor(this string value)
        {
            return CssColor.GetColor(value);
        }

        public static int LimitToRange(this int value, int min, int max)
        {
            return Math.Min(Math.Max(value, min), max);
        }
    }
}
