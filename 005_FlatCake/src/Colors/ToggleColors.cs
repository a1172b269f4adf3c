/*
 * Holds the track fill and thumb colors of a toggle switch for its off and on positions. The
 * colors are parsed from CSS color strings at construction and exposed through init-only
 * properties.
 */
using CalnoVia.Colors;

namespace FlatCake.Colors;
internal readonly struct ToggleColors
{
    private readonly Color fillOff;
    private readonly Color fillOn;
    private readonly Color thumbOff;
    private readonly Color thumbOn;

    /// <summary>
    /// Parameters come as the off pair, then the on pair, each given as fill then thumb;
    /// FlatToggleColor's table relies on this order, and swapping arguments would paint the thumb
    /// in the fill color.
    /// </summary>
    public ToggleColors(string fillOff, string thumbOff, string fillOn, string thumbOn)
    {
        this.fillOff = CssColor.GetColor(fillOff);
        this.fillOn = CssColor.GetColor(fillOn);
        this.thumbOff = CssColor.GetColor(thumbOff);
        this.thumbOn = CssColor.GetColor(thumbOn);
    }
    public Color FillOffColor
    {
        get => fillOff;
        init => fillOff = value;
    }

    public Color FillOnColor
    {
        get => fillOn;
        init => fillOn = value;
    }

    public Color ThumbOffColor
    {
        get => thumbOff;
        init => thumbOff = value;
    }

    public Color ThumbOnColor
    {
        get => thumbOn;
        init => thumbOn = value;
    }

    public override string ToString() =>
        $"FillOff={FillOffColor.ToHex()}, ThumbOff={ThumbOffColor.ToHex()}, FillOn={FillOnColor.ToHex()}, ThumbOn={ThumbOnColor.ToHex()}";
}
