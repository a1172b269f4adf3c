/*
 * Holds a tab control's border color and selected color, parsed from CSS color strings when the
 * struct is built; the init accessors let an object initializer replace either parsed value.
 */
using CalnoVia.Colors;

namespace FlatCake.Colors;
internal readonly struct TabControlBorderColors
{
    private readonly Color border;
    private readonly Color selected;

    public TabControlBorderColors(string border, string selected)
    {
        this.border = CssColor.GetColor(border);
        this.selected = CssColor.GetColor(selected);
    }

    public Color Border
    {
        get => border;
        init => border = value;
    }

    public Color Selected
    {
        get => selected;
        init => selected = value;
    }
    public override string ToString() =>
        $"Border={Border.ToHex()}, Selected={Selected.ToHex()}";
}
