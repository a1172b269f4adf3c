/*
 * Bundles a check box's back, border and fore colors, each parsed from a CSS color string when the
 * struct is constructed; ToString prints all three as hex.
 */
using CalnoVia.Colors;

namespace FlatCake.Colors;

public readonly struct CheckBoxColors(string backColor, string borderColor, string foreColor)
{
    private readonly Color _backColor = CssColor.GetColor(backColor);

    private readonly Color _borderColor = CssColor.GetColor(borderColor);

    private readonly Color _foreColor = CssColor.GetColor(foreColor);

    public Color BackColor
    {
        get => _backColor;
        // An object initializer can set BackColor to replace the color parsed from the constructor
        // argument; the other two properties work the same way.
        init => _backColor = value;
    }

    public Color BorderColor
    {
        get => _borderColor;
        init => _borderColor = value;
    }

    public Color ForeColor
    {
        get => _foreColor;
        init => _foreColor = value;
    }

    public override string ToString()
        => $"Border={BorderColor.ToHex()}, Back={BackColor.ToHex()}, Fore={ForeColor.ToHex()}";
}
