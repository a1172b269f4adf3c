/*
 * A small button that drops down a colour palette. A click first raises ColorsNeeded, so that the
 * owner can fill Palette, and then shows the palette under the button. Picking a colour keeps its
 * hex value and name, closes the drop-down and raises ColorSelected. The button shows the colour
 * last picked beside a drop-down arrow.
 */
using CalnoVia.Colors;
using FlatCake.Colors;
using FlatCake.Menu;

namespace FlatCake.Controls;

/// <summary>
/// Button with a drop-down colour palette.
/// </summary>
public class ColorPaletteButton : Button
{
    #region Fields
    private readonly ToolStripDropDown _dropDown = new();
    private readonly ToolStripDropDownPalette _palette = new();
    private Color _color = Color.Empty;
    #endregion

    //-------------------------------------//

    #region Constructor
    public ColorPaletteButton()
    {
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
            ControlStyles.UserPaint, true);
        _dropDown.Items.Add(_palette);
        _palette.ColorSelected += Palette_ColorSelected;
        FlatOptions.Options.Changed += FlatCake_Changed;
    }

    private void FlatCake_Changed(object? sender, EventArgs e) => Invalidate();

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            FlatOptions.Options.Changed -= FlatCake_Changed;
            _dropDown.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    //-------------------------------------//

    #region Properties and Events
    /// <summary>
    /// Occurs before the palette drops down.
    /// </summary>
    public event EventHandler? ColorsNeeded;

    /// <summary>
    /// Occurs when a colour has been picked.
    /// </summary>
    public event EventHandler? ColorSelected;

    /// <summary>
    /// Gets the palette that drops down.
    /// </summary>
    public ColorPalette Palette => _palette.Palette;

    /// <summary>
    /// Gets the hex value of the colour picked.
    /// </summary>
    public string? ColorHex { get; private set; }

    /// <summary>
    /// Gets the name of the colour picked.
    /// </summary>
    public string? ColorName { get; private set; }
    #endregion

    //-------------------------------------//

    #region Methods
    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);
        ColorsNeeded?.Invoke(this, EventArgs.Empty);
        _dropDown.Show(this, new Point(0, Height));
    }

    private void Palette_ColorSelected(object? sender, ColorPaletteEntry e)
    {
        _color = e.Color;
        ColorHex = e.Color.ToHex();
        ColorName = e.Name;
        _dropDown.Close();
        Invalidate();
        ColorSelected?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        var mode = FlatOptions.Options.Mode;
        var foreColor = FlatPaint.FormColor.ForeColor(mode);
        e.Graphics.Clear(FlatPaint.FormColor.BackColor(mode));
        using var pen = new Pen(Focused ? FlatOptions.Options.BorderColor : foreColor);
        e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        var swatch = new Rectangle(4, 4, Math.Max(1, Width - 18), Math.Max(1, Height - 9));
        if (!_color.IsEmpty)
        {
            using var brush = new SolidBrush(_color);
            e.Graphics.FillRectangle(brush, swatch);
        }
        e.Graphics.DrawRectangle(pen, swatch);
        using var arrow = new SolidBrush(foreColor);
        int x = Width - 11, y = Height / 2 - 1;
        e.Graphics.FillPolygon(arrow, [new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4)]);
    }
    #endregion
}
