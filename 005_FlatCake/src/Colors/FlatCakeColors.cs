/*
 * Holds the fixed named palette that FlatPaint.GetFlatCakeColor returns from, each color parsed a
 * single time from a hex string by CssColor.GetColor.
 */
using System.Diagnostics.CodeAnalysis;
using CalnoVia.Colors;

namespace FlatCake.Colors;

[SuppressMessage("ReSharper", "InconsistentNaming")]
public static class FlatCakeColors
{
    /// <summary>
    /// Runs once, before any property is first read, so each string is parsed only once.
    /// Three-digit and six-digit hex strings are both passed as-is to CssColor.GetColor. The
    /// getter-only properties can be assigned only here, so the palette cannot change after load.
    /// </summary>
    static FlatCakeColors()
    {
        Black = CssColor.GetColor("333");
        Blue = CssColor.GetColor("00BFFF");
        Brown = CssColor.GetColor("D2691E");
        Green = CssColor.GetColor("228B22");
        Lime = CssColor.GetColor("00C000");
        Magenta = CssColor.GetColor("FF1493");
        Orange = CssColor.GetColor("FF8C00");
        Pink = CssColor.GetColor("DA70D6");
        Purple = CssColor.GetColor("9370DB");
        Red = CssColor.GetColor("F00");
        Silver = CssColor.GetColor("CCC");
        Teal = CssColor.GetColor("008080");
        White = CssColor.GetColor("FFF");
        Yellow = CssColor.GetColor("FFFF00");
    }

    public static Color Black { get; }

    public static Color Blue { get; }

    public static Color Brown { get; }

    public static Color Green { get; }

    public static Color Lime { get; }

    public static Color Magenta { get; }

    public static Color Orange { get; }

    public static Color Pink { get; }

    public static Color Purple { get; }

    public static Color Red { get; }

    public static Color Silver { get; }

    public static Color Teal { get; }

    public static Color White { get; }

    public static Color Yellow { get; }
}
