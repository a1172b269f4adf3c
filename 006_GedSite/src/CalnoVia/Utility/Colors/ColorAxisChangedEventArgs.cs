/*
 * Carries the colour component a colour control switched to, for its change event.
 */
using System;

namespace CalnoVia.Colors
{
    public class ColorAxisChangedEventArgs : EventArgs
    {
        public ColorAxisChangedEventArgs(ColorAxis axis)
        {
            Axis = axis;
        }

        public ColorAxis Axis { get; }
    }
}
