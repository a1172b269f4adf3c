using System;
using System.Drawing;
using System.Globalization;

namespace CalnoVia.Colors
{
    /// <summary>Reads the colour strings of CSS: hex in 3 or 6 digits, with or without '#', and colour names.</summary>
    public static class CssColor
    {
        /// <summary>The colour of a hex string or CSS name; <see cref="Color.Empty"/> when it is neither.</summary>
        public static Color GetColor(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return Color.Empty;
            }
            value = value.Trim();
            Color color = HexToColor(value);
            if (color.IsEmpty && char.IsLetter(value[0])
                && Enum.TryParse(value.ToLowerInvariant().Replace("grey", "gray"), true, out KnownColor known))
            {
                color = Color.FromArgb(Color.FromKnownColor(known).ToArgb());
            }
            return color;
        }

        /// <summary>The colour of "#RGB", "#RRGGBB", "RGB" or "RRGGBB"; <see cref="Color.Empty"/> for anything else.</summary>
        public static Color HexToColor(string hex)
        {
            hex = (hex ?? string.Empty).Trim().TrimStart('#');
            if (hex.Length == 3)
            {
                hex = new string(new[] { hex[0], hex[0], hex[1], hex[1], hex[2], hex[2] });
            }
            if (hex.Length == 6 && int.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int rgb))
            {
                return Color.FromArgb(255, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
            }
            return Color.Empty;
        }

        /// <summary>
        /// The value as "#RRGGBB" for use in CSS; a value that is no opaque colour (such as
        /// "transparent" or an unknown word) is returned as it is.
        /// </summary>
        public static string ColorValue(string value)
        {
            Color color = GetColor(value);
            return color.IsEmpty || color.A < 255 ? value : "#" + color.ToHex();
        }
    }
}
