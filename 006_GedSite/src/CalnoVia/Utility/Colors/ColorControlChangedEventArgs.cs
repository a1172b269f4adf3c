using System;
using System.Drawing;

namespace CalnoVia.Colors
{
    /// <summary>The colour a colour control changed to.</summary>
    public class ColorControlChangedEventArgs : EventArgs
    {
        public ColorControlChangedEventArgs(Color rgb)
        {
            RGB = rgb;
        }

        /// <summary>The grid and the slider also pass the marker position, which no handler reads.</summary>
        public ColorControlChangedEventArgs(Color rgb, int x, int y)
            : this(rgb)
        {
        }

        public Color RGB { get; }
    }
}
