/*
 * Paints a button as a color swatch: a one-pixel frame around a block filled with the control's
 * ForeColor, on the form background for the current mode. The frame turns red while the control
 * has focus or the pointer is over it, with focus tracked through the focus overrides.
 */
using FlatCake.Colors;

namespace FlatCake.Controls;
public class ColorEditorButton : ButtonBase
{
    private bool _focused;
    public ColorEditorButton()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
        e.Graphics.Clear(FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode));

        using var pen = new Pen(UseFocusColor() ? Color.Red : FlatOptions.Options.BorderColor, 1);
        // Width - 1 and Height - 1 keep the right and bottom edges inside the control, because a
        // one-pixel pen outline reaches one pixel past the rectangle's size.
        var r = new Rectangle(0, 0, Width - 1, Height - 1);
        e.Graphics.DrawRectangle(pen, r);
        var r1 = ClientRectangle;
        r1.Inflate(-4, -4);
        using var brush = new SolidBrush(this.ForeColor);
        e.Graphics.FillRectangle(brush, r1);
    }

    private bool UseFocusColor() => _focused || ControlExtensions.MouseIsOverControl(this);

    protected override void OnGotFocus(EventArgs e)
    {
        _focused = true;
        base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        _focused = false;
        base.OnLostFocus(e);
    }
}
