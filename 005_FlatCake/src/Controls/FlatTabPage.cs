/*
 * A tab page that clears to the back colour FlatPaint.FormColor gives for the current FlatOptions
 * mode and hosts two FlatScrollBar children alongside the AutoScroll machinery. HorizontalScroll
 * and VerticalScroll stay the source of values: each paint places the custom bars at the right and
 * bottom edges and copies range and step sizes from them. In the other direction, a custom bar's
 * Scroll event sets AutoScrollPosition, and a mouse wheel copies the page's scroll values back
 * into the bars. In design mode both custom bars stay hidden, and outside it ShowScrollBar is
 * called with a show value of 0 after every message.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using FlatCake.Colors;
using FlatCake.Design;
using FlatCake.Native;

namespace FlatCake.Controls;

[Designer(typeof(FlatTabPageDesigner))]
[ToolboxItem(false)]
public sealed class FlatTabPage : TabPage
{
    private readonly FlatScrollBar verticalScrollbar = new(ScrollOrientation.VerticalScroll);
    private readonly FlatScrollBar horizontalScrollbar = new(ScrollOrientation.HorizontalScroll);

    public FlatTabPage()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        Controls.Add(verticalScrollbar);
        Controls.Add(horizontalScrollbar);
        verticalScrollbar.UseBarColor = true;
        horizontalScrollbar.UseBarColor = true;
        verticalScrollbar.Scroll += VerticalScrollbarScroll;
        horizontalScrollbar.Scroll += HorizontalScrollbarScroll;
    }

    public override bool AutoScroll
    {
        get
        {
            return base.AutoScroll;
        }

        set
        {
            // Turning AutoScroll on enables both custom bars; turning it off leaves the flags set,
            // but UpdateScrollBarPositions then hides both bars.
            if (value)
            {
                HorizontalScrollbar = true;
                VerticalScrollbar = true;
            }
            base.AutoScroll = value;
        }
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool HorizontalScrollbar { get; set; }

    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int HorizontalScrollbarSize { get; set; }

    [Category("Appearance")]
    [DefaultValue(true)]
    public bool HorizontalScrollbarUseBarColor { get; set; }

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool HorizontalScrollbarHighlightOnWheel { get; set; }

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool VerticalScrollbar { get; set; }

    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int VerticalScrollbarSize { get; set; }

    [Category("Appearance")]
    [DefaultValue(true)]
    public bool VerticalScrollbarUseBarColor { get; set; }

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool VerticalScrollbarHighlightOnWheel { get; set; }
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Color backColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);
        e.Graphics.Clear(backColor);

        if (DesignMode)
        {
            horizontalScrollbar.Visible = false;
            verticalScrollbar.Visible = false;
            return;
        }

        // Placement comes before visibility: the bars are sized from the current client area, then
        // shown or hidden to match the native state.
        UpdateScrollBarPositions();

        if (HorizontalScrollbar)
        {
            horizontalScrollbar.Visible = HorizontalScroll.Visible;
        }
        // Range values are copied whenever the native bar is visible, even if the matching custom
        // bar is switched off.
        if (HorizontalScroll.Visible)
        {
            horizontalScrollbar.Minimum = HorizontalScroll.Minimum;
            horizontalScrollbar.Maximum = HorizontalScroll.Maximum;
            horizontalScrollbar.SmallChange = HorizontalScroll.SmallChange;
            horizontalScrollbar.LargeChange = HorizontalScroll.LargeChange;
        }
        if (VerticalScrollbar)
        {
            verticalScrollbar.Visible = VerticalScroll.Visible;
        }
        if (VerticalScroll.Visible)
        {
            verticalScrollbar.Minimum = VerticalScroll.Minimum;
            verticalScrollbar.Maximum = VerticalScroll.Maximum;
            verticalScrollbar.SmallChange = VerticalScroll.SmallChange;
            verticalScrollbar.LargeChange = VerticalScroll.LargeChange;
        }
    }

    private void HorizontalScrollbarScroll(object? sender, ScrollEventArgs e)
    {
        // The new position combines this bar's NewValue with the other custom bar's current Value,
        // so scrolling one axis keeps the other where it was.
        AutoScrollPosition = new Point(e.NewValue, verticalScrollbar.Value);
        UpdateScrollBarPositions();
    }

    private void VerticalScrollbarScroll(object? sender, ScrollEventArgs e)
    {
        AutoScrollPosition = new Point(horizontalScrollbar.Value, e.NewValue);
        UpdateScrollBarPositions();
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        // The base scrolls the page first; the custom bars then take the resulting values so their
        // thumbs follow the wheel.
        base.OnMouseWheel(e);
        verticalScrollbar.Value = VerticalScroll.Value;
        horizontalScrollbar.Value = HorizontalScroll.Value;
    }

    protected override void WndProc(ref Message m)
    {
        base.WndProc(ref m);
        if (!DesignMode)
        {
            WinApi.ShowScrollBar(Handle, 3, 0);
        }
    }

    private void UpdateScrollBarPositions()
    {
        if (DesignMode)
        {
            return;
        }

        // Without AutoScroll both bars are hidden, whatever their flags say.
        if (!AutoScroll)
        {
            verticalScrollbar.Visible = false;
            horizontalScrollbar.Visible = false;
            return;
        }

        if (VerticalScrollbar)
        {
            // The vertical bar runs down the right edge at full client height; a bar is moved only
            // while its native counterpart is visible, otherwise it keeps its last place.
            if (VerticalScroll.Visible)
            {
                verticalScrollbar.Location = new Point(ClientRectangle.Width - verticalScrollbar.Width, ClientRectangle.Y);
                verticalScrollbar.Height = ClientRectangle.Height;
            }
        }
        else
        {
            verticalScrollbar.Visible = false;
        }

        if (HorizontalScrollbar)
        {
            if (HorizontalScroll.Visible)
            {
                horizontalScrollbar.Location = new Point(ClientRectangle.X, ClientRectangle.Height - horizontalScrollbar.Height);
                horizontalScrollbar.Width = ClientRectangle.Width;
            }
        }
        else
        {
            horizontalScrollbar.Visible = false;
        }
    }
}
