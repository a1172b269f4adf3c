/*
 * Paints tool strips and menus in a flat style using colours cached from the shared
 * FlatOptions.Options, and rebuilds that cache whenever the shared object raises Changed. The
 * constructor subscribes and fills the cache, every render override reads only the cached fields,
 * and Dispose removes the subscription, so an undisposed renderer stays reachable from the shared
 * options.
 */
using FlatCake.Colors;
using CalnoVia.Colors;

namespace FlatCake.Menu;

public class FlatToolStripRenderer : ToolStripSystemRenderer, IDisposable
{
    public FlatToolStripRenderer()
    {
        // The shared options hold this handler, which keeps the renderer alive until Dispose
        // removes it.
        FlatOptions.Options.Changed += FlatCake_Changed;

        UpdateColorsAndFonts();
    }

    private void FlatCake_Changed(object? sender, EventArgs e)
    {
        UpdateColorsAndFonts();
    }

    private bool disposedValue;   

    Color _backColor;
    Color _borderColor;
    Color _highlightColor;
    Color _imageBackColor;
    Color _textColor;

    void UpdateColorsAndFonts()
    {
        // Menu

        var mode = FlatOptions.Options.Mode;
        _backColor = FlatPaint.FormColor.BackColor(mode);
        // The border colour comes straight from the options in either mode and doubles as the fill
        // for selected menu items.
        _borderColor = FlatOptions.Options.BorderColor;

        // Only Dark picks the first set; every other mode value gets the second set, with black
        // text.
        if (mode == FlatMode.Dark)
        {
            _imageBackColor = CssColor.GetColor("#eee");
            _highlightColor = CssColor.GetColor("#aaa");
            _textColor = Color.White;
        }
        else
        {
            _imageBackColor = CssColor.GetColor("#eee");
            _highlightColor = CssColor.GetColor("#bbb");
            _textColor = Color.Black;
        }
    }

    protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
    {
        e.ArrowColor = _textColor;
        base.OnRenderArrow(e);
    }

    protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
    {
        var color = _imageBackColor;

        // When the first item shows only text, the margin takes the strip's back colour so it
        // blends in. An empty strip keeps the image colour, and the Count check keeps Items[0]
        // from throwing.
        if (e.ToolStrip.Items.Count > 0 &&
            e.ToolStrip.Items[0].DisplayStyle == ToolStripItemDisplayStyle.Text)
        {
            color = _backColor;
        }

        using var b = new SolidBrush(color);

        e.Graphics.FillRectangle(b, e.AffectedBounds);
    }

    protected override void OnRenderItemBackground(ToolStripItemRenderEventArgs e)
    {
        base.OnRenderItemBackground(e);
    }

    protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
    {
        if (e.Item is ToolStripButton button && button.Selected)
        {
            using var b = new SolidBrush(_highlightColor);
            // Item graphics start at the item's own top-left, so Point.Empty with the item's size
            // covers the whole button.
            var r = new Rectangle(Point.Empty, button.Size);

            e.Graphics.FillRectangle(b, r);
        }
        else
        {
            base.OnRenderButtonBackground(e);
        }
    }

    protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
    {
        if (e.Item is ToolStripDropDownButton button && button.Selected)
        {
            using var b = new SolidBrush(_highlightColor);
            var r = new Rectangle(Point.Empty, button.Size);

            e.Graphics.FillRectangle(b, r);
        }
        else
        {
            base.OnRenderDropDownButtonBackground(e);
        }
    }

    protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
    {
        // Text always takes the theme colour, not the colour carried on the event args.
        TextRenderer.DrawText(e.Graphics, e.Text, e.TextFont, e.TextRectangle, _textColor, e.TextFormat);
    }

    protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
    {
        if (e.Item is ToolStripMenuItem item)
        {
            var g = e.Graphics;
            var r = new Rectangle(Point.Empty, item.Size);

            if (item.IsOnDropDown)
            {
                r.X += 2;
                r.Width -= 3;
            }

            // The image-margin inset applies only on drop-downs; a 100-pixel item on a drop-down
            // ends up at X 27 with width 72.
            if (item.IsOnDropDown)
            {
                r.X += 25;
                r.Width -= 25;
            }

            // Unselected or disabled items get no fill, so the background cleared in
            // OnRenderToolStripBackground shows through.
            if (item.Selected || item.Pressed)
            {
                if (item.Enabled)
                {
                    using var b = new SolidBrush(_borderColor);
                    g.FillRectangle(b, r);
                }
            }
        }
    }

    protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
    {
        e.Graphics.Clear(_backColor);
    }

    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
    {
        using var pen = new Pen(_borderColor);
        // The rectangle is one pixel smaller each way because DrawRectangle with a 1-pixel pen
        // covers width + 1 pixels; a 200×30 strip draws 199×29, ending on its last pixel column
        // and row.
        var r = new Rectangle(0, 0, e.AffectedBounds.Width - 1, e.AffectedBounds.Height - 1);

        e.Graphics.DrawRectangle(pen, r);
    }

    protected virtual void Dispose(bool disposing)
    {
        // disposedValue turns repeated Dispose calls into no-ops, and the unsubscribe runs only
        // when disposing is true.
        if (!disposedValue)
        {
            if (disposing)
            {
                FlatOptions.Options.Changed -= FlatCake_Changed;
            }

            disposedValue = true;
        }
    }

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
