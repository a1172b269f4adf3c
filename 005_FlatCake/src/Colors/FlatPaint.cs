/*
 * Turns named colors, text alignments and light or dark modes into concrete drawing values.
 * GetFlatCakeColor reads the palette in FlatCakeColors, and GetTextFormatFlags turns a
 * ContentAlignment into TextFormatFlags for text drawing. The nested classes return per-mode
 * colors grouped first by role (form, border, back, fore) and then by control. Each mode method
 * tests against a single FlatMode value and returns one of two fixed colors.
 */
using System.Diagnostics.CodeAnalysis;
using CalnoVia.Colors;

namespace FlatCake.Colors;

public static class FlatPaint
{
    /// <summary>
    /// Any value that is not listed, such as an integer cast to FlatCakeColor outside the named
    /// members, falls back to Blue instead of throwing.
    /// </summary>
    public static Color GetFlatCakeColor(FlatCakeColor colorName)
    {
        return colorName switch
        {
            FlatCakeColor.Black => FlatCakeColors.Black,
            FlatCakeColor.Blue => FlatCakeColors.Blue,
            FlatCakeColor.Brown => FlatCakeColors.Brown,
            FlatCakeColor.Green => FlatCakeColors.Green,
            FlatCakeColor.Lime => FlatCakeColors.Lime,
            FlatCakeColor.Magenta => FlatCakeColors.Magenta,
            FlatCakeColor.Orange => FlatCakeColors.Orange,
            FlatCakeColor.Pink => FlatCakeColors.Pink,
            FlatCakeColor.Purple => FlatCakeColors.Purple,
            FlatCakeColor.Red => FlatCakeColors.Red,
            FlatCakeColor.Silver => FlatCakeColors.Silver,
            FlatCakeColor.Teal => FlatCakeColors.Teal,
            FlatCakeColor.White => FlatCakeColors.White,
            FlatCakeColor.Yellow => FlatCakeColors.Yellow,
            _ => FlatCakeColors.Blue
        };
    }

    /// <summary>
    /// Combines one vertical and one horizontal flag; for example, BottomRight gives Bottom |
    /// Right. Top and Left are both zero, so TopLeft and any alignment that matches no case both
    /// return the default flags.
    /// </summary>
    public static TextFormatFlags GetTextFormatFlags(ContentAlignment textAlign)
    {
        var textFormatFlags = default(TextFormatFlags);
        switch (textAlign)
        {
            case ContentAlignment.MiddleCenter:
                textFormatFlags |= TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
                break;
            case ContentAlignment.MiddleLeft:
                textFormatFlags |= TextFormatFlags.VerticalCenter | TextFormatFlags.Left;
                break;
            case ContentAlignment.MiddleRight:
                textFormatFlags |= TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                break;
            case ContentAlignment.BottomLeft:
                textFormatFlags |= TextFormatFlags.Bottom | TextFormatFlags.Left;
                break;
            case ContentAlignment.BottomCenter:
                textFormatFlags |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                break;
            case ContentAlignment.BottomRight:
                textFormatFlags |= TextFormatFlags.Bottom | TextFormatFlags.Right;
                break;
            case ContentAlignment.TopLeft:
                textFormatFlags |= TextFormatFlags.Top | TextFormatFlags.Left;
                break;
            case ContentAlignment.TopCenter:
                textFormatFlags |= TextFormatFlags.Top | TextFormatFlags.HorizontalCenter;
                break;
            case ContentAlignment.TopRight:
                textFormatFlags |= TextFormatFlags.Top | TextFormatFlags.Right;
                break;
        }

        return textFormatFlags;
    }

    /// <summary>
    /// These two shades serve FormColor as both background and text color, swapping roles by mode.
    /// </summary>
    public static class ModeBackground
    {
        public static readonly Color Dark;

        public static readonly Color Light;

        static ModeBackground()
        {
            Dark = CssColor.GetColor("333");
            Light = CssColor.GetColor("F8F8F8");
        }
    }

    public static class FormColor
    {
        /// <summary>
        /// The background is Light for every mode except Dark.
        /// </summary>
        public static Color BackColor(FlatMode mode)
        {
            return mode != FlatMode.Dark
                ? ModeBackground.Light
                : ModeBackground.Dark;
        }

        /// <summary>
        /// Picks the shade opposite to BackColor so form text contrasts with the background: Light
        /// mode gets the Dark shade and every other mode gets the Light one.
        /// </summary>
        public static Color ForeColor(FlatMode mode)
        {
            return mode != FlatMode.Light
                ? ModeBackground.Light
                : ModeBackground.Dark;
        }
    }

    public static class BorderColor
    {
        public static class FlatToolTip
        {
            /// <summary>
            /// Only FlatMode.Dark selects the darker border; every other mode gets the light grey
            /// one.
            /// </summary>
            public static Color Normal(FlatMode mode)
            {
                return mode == FlatMode.Dark
                    ? Color.FromArgb(68, 68, 68)
                    : Color.FromArgb(204, 204, 204);
            }
        }
    }

    public static class BackColor
    {
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public sealed class Button
        {
            /// <summary>
            /// Dark mode gives a near-black button face and other modes a light grey one. Disabled
            /// below moves each toward the middle: 34 becomes 80, and 238 becomes 204.
            /// </summary>
            public static Color Normal(FlatMode mode)
            {
                return mode == FlatMode.Dark
                    ? Color.FromArgb(34, 34, 34)
                    : Color.FromArgb(238, 238, 238);
            }

            public static Color Disabled(FlatMode mode)
            {
                return mode == FlatMode.Dark
                    ? Color.FromArgb(80, 80, 80)
                    : Color.FromArgb(204, 204, 204);
            }
        }
    }

    public static class ForeColor
    {
        public static class Button
        {
            public static Color Normal(FlatMode mode)
            {
                return mode == FlatMode.Dark
                    ? Color.FromArgb(221, 221, 221)
                    : Color.FromArgb(0, 0, 0);
            }

            /// <summary>
            /// Pressed text inverts the Normal shade: in Dark mode 221 becomes 17, and in other
            /// modes black becomes white.
            /// </summary>
            public static Color Press(FlatMode mode)
            {
                return mode == FlatMode.Dark
                    ? Color.FromArgb(17, 17, 17)
                    : Color.FromArgb(255, 255, 255);
            }

            /// <summary>
            /// Disabled text falls between the extremes in both modes: 109 on dark and 136 on
            /// light.
            /// </summary>
            public static Color Disabled(FlatMode mode)
            {
                return mode == FlatMode.Dark
                    ? Color.FromArgb(109, 109, 109)
                    : Color.FromArgb(136, 136, 136);
            }
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public sealed class Label
        {
            /// <summary>
            /// In Dark mode, label text is 170 grey, dimmer than the 221 used for button text;
            /// other modes use black, as buttons do.
            /// </summary>
            public static Color Normal(FlatMode mode)
            {
                return mode == FlatMode.Dark
                    ? Color.FromArgb(170, 170, 170)
                    : Color.FromArgb(0, 0, 0);
            }
        }
    }
}
