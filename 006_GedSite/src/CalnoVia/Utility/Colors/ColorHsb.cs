/*
 * Holds a colour as three doubles and converts it both ways with System.Drawing.Color through the
 * implicit operators. Going to Color, each channel is rounded to a whole byte, so a round trip can
 * shift the values slightly.
 */
using System;
using System.Drawing;

namespace CalnoVia.Colors
{
    /// <summary>
    /// A colour as hue, saturation and brightness, each from 0 to 1 (a hue of 1 is the same as 0,
    /// red). Converts to and from <see cref="Color"/> implicitly.
    /// </summary>
    public class ColorHsb
    {
        public ColorHsb(double h, double s, double b)
        {
            H = h;
            S = s;
            B = b;
        }

        public double H { get; set; }

        public double S { get; set; }

        public double B { get; set; }

        public static implicit operator Color(ColorHsb hsb)
        {
            // Keeps only the fractional part of H, so 1.25 and -0.75 both become 0.25. It then
            // scales this to six sectors: 0.25 gives h 1.5, sector 1 and f 0.5.
            double h = (hsb.H - Math.Floor(hsb.H)) * 6;
            int sector = (int)h;
            double f = h - sector;
            double v = hsb.B;
            double p = v * (1 - hsb.S);
            double q = v * (1 - hsb.S * f);
            double t = v * (1 - hsb.S * (1 - f));

            // Each sector orders v, p, q and t as red, green and blue. For example, H 0, S 1, B 1
            // gives v 1, p 0 and t 0, so sector 0 yields (255, 0, 0). The default arm takes sector
            // 5.
            return sector switch
            {
                0 => FromUnit(v, t, p),
                1 => FromUnit(q, v, p),
                2 => FromUnit(p, v, t),
                3 => FromUnit(p, q, v),
                4 => FromUnit(t, p, v),
                _ => FromUnit(v, p, q),
            };
        }

        public static implicit operator ColorHsb(Color color)
        {
            double r = color.R / 255d;
            double g = color.G / 255d;
            double b = color.B / 255d;
            double max = Math.Max(r, Math.Max(g, b));
            double delta = max - Math.Min(r, Math.Min(g, b));

            // A grey has delta 0, so it keeps hue 0, and its saturation also comes out 0.
            double h = 0;
            if (delta > 0)
            {
                if (max == r)
                {
                    h = (g - b) / delta;
                }
                else if (max == g)
                {
                    h = (b - r) / delta + 2;
                }
                else
                {
                    h = (r - g) / delta + 4;
                }
                // The hue from the largest channel lies between -1 and 5 before dividing by 6. A
                // negative result, such as about -0.084 for (255, 0, 128), wraps to about 0.916.
                h /= 6;
                if (h < 0)
                {
                    h += 1;
                }
            }

            // Black has max 0, so its saturation is set to 0 rather than dividing by zero.
            return new ColorHsb(h, max == 0 ? 0 : delta / max, max);
        }

        public override string ToString()
        {
            return $"H={H:0.###}, S={S:0.###}, B={B:0.###}";
        }

        private static Color FromUnit(double r, double g, double b)
        {
            return Color.FromArgb(ToByte(r), ToByte(g), ToByte(b));
        }

        private static int ToByte(double value)
        {
            // Clamps the value to 0..1 before scaling, so components outside that range still give
            // a valid byte for Color.FromArgb.
            return (int)Math.Round(Math.Max(0, Math.Min(1, value)) * 255);
        }
    }
}
