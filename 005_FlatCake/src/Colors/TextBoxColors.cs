/*
 * Holds five text box colors, each parsed once by CssColor.GetColor from a CSS color string when
 * the struct is built, so callers read ready Color values. The readonly fields back init-only
 * properties, which lets an object initializer override any of them after parsing. ToString prints
 * all five as hex.
 */
using CalnoVia.Colors;

namespace FlatCake.Colors;
internal readonly struct TextBoxColors
{
    private readonly Color back;
    private readonly Color border;
    private readonly Color fore;
    private readonly Color borderLessFore;
    private readonly Color placeholder;

    /// <summary>
    /// Parsing happens here, once per instance, rather than on each property read.
    /// </summary>
    public TextBoxColors(string backColor, string borderColor, string foreColor, string placeholderColor, string readOnlyColor)
    {
        this.back = CssColor.GetColor(backColor);
        this.border = CssColor.GetColor(borderColor);
        this.fore = CssColor.GetColor(foreColor);
        this.borderLessFore = CssColor.GetColor(placeholderColor);
        this.placeholder = CssColor.GetColor(readOnlyColor);
    }
    public Color BackColor
    {
        get => back;
        init => back = value;
    }

    public Color BorderColor
    {
        get => border;
        init => border = value;
    }

    public Color ForeColor
    {
        get => fore;
        init => fore = value;
    }
    public Color BorderLessForeColor
    {
        get => borderLessFore;
        init => borderLessFore = value;
    }

    public Color PlaceHolderColor
    {
        get => placeholder;
        init => placeholder = value;
    }

    public override string ToString() =>
        $"Back={BackColor.ToHex()}, Border={BorderColor.ToHex()}, Fore={ForeColor.ToHex()}, BorderLessFore={BorderLessForeColor.ToHex()}, PlaceHolder={PlaceHolderColor.ToHex()}";
}
