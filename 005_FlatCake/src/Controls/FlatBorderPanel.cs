/*
 * Panel that paints its own border in the theme border colour, with double buffering and a full
 * repaint on resize so the outline follows the edges. Setting BorderWidth also sets equal padding,
 * so docked children stay clear of the line.
 */
using FlatCake.Design;
using FlatCake.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FlatCake.Controls;

/// <summary>
/// Panel that draws a flat border of configurable width.
/// </summary>
[Designer(typeof(FlatPanelBorderDesigner))]
[ToolboxBitmap(typeof(Panel))]
public sealed class FlatBorderPanel : Panel
{
    private int _borderWidth;

    public FlatBorderPanel()
    {
        base.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        _borderWidth = 1;
    }

    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Description("Width, in pixels, of the border when using BorderStyle.FixedSingle.")]
    public int BorderWidth
    {
        get { return _borderWidth; }
        set 
        { 
            _borderWidth = value;
            base.Padding = new Padding(_borderWidth);
            base.Invalidate();
        }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        base.OnPaintBackground(e);
        // The border is drawn only when the base border style is None, so it never overlaps a
        // system border. The pen is centred on the rectangle, so about half of its width lies
        // inside the panel.
        if (this.BorderStyle == BorderStyle.None && _borderWidth > 0)
        {
            using (var pen = new Pen(FlatOptions.Options.BorderColor, _borderWidth))
            {
                var rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
                e.Graphics.DrawRectangle(pen, rect);
            }
        }
    }
}
