/*
 * Paints a TabControl itself. It clears to the back colour FlatPaint.FormColor gives for the
 * current FlatOptions mode and lays a thin border strip under the tab row. It then writes each
 * tab's text and finishes with an accent strip under the selected tab, drawn over the shared
 * strip. A flag set by the enter and got-focus handlers and cleared by the leave and lost-focus
 * handlers decides whether the selected tab also gets a focus rectangle. IsMirrored adds
 * right-to-left layout styles through CreateParams.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using FlatCake.Colors;
using FlatCake.Design;
using FlatCake.Native;

namespace FlatCake.Controls;

[ToolboxBitmap(typeof(TabControl))]
[Designer(typeof(FlatTabControlDesigner))]
public sealed class FlatTabControl : TabControl
{
    private const int TabBottomBorderHeight = 3;
    private bool _isFocused;
    private bool _isMirrored;
    private ContentAlignment _textAlign = ContentAlignment.MiddleLeft;

    public FlatTabControl()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        // TabControl.Padding is a Point giving extra horizontal and vertical space around each
        // tab's text.
        Padding = new Point(6, 8);
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool IsMirrored
    {
        get
        {
            return _isMirrored;
        }

        set
        {
            if (_isMirrored == value)
            {
                return;
            }
            _isMirrored = value;
            // UpdateStyles has the window re-read CreateParams, where the mirrored extended styles
            // are added.
            UpdateStyles();
        }
    }

    [Category("Appearance")]
    [DefaultValue(ContentAlignment.MiddleLeft)]
    public ContentAlignment TextAlign
    {
        get
        {
            return _textAlign;
        }

        set
        {
            _textAlign = value;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Color backColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);
        e.Graphics.Clear(backColor);

        // The shared strip takes its vertical position from the selected tab, and the selected
        // strip is drawn last so it covers its part of the shared one.
        if (TabPages.Count > 0)
        {
            DrawTabBottomBorder(SelectedIndex, e.Graphics);
        }

        for (int i = 0; i < TabPages.Count; i++)
        {
            DrawTab(i, e.Graphics);
        }
        if (SelectedIndex <= -1)
        {
            return;
        }

        DrawTabSelected(SelectedIndex, e.Graphics);
    }

    private void DrawTabBottomBorder(int index, Graphics graphics)
    {
        var borderColors = TabControlBorderColor.GetColors(PaintState.Normal);
        using var brush = new SolidBrush(borderColors.Border);
        var firstTabRect = GetTabRect(0);
        // This reduces to DisplayRectangle.Width - DisplayRectangle.X + 4; a 292-wide display area
        // at X 4 gives a strip 292 wide, starting at the first tab's left edge.
        int width = Width - (Width - DisplayRectangle.Width + DisplayRectangle.X) + 4;
        // The strip is TabBottomBorderHeight (3) pixels tall and its top is Bottom + 2 - 3, so it
        // ends 2 pixels below the tab rectangle.
        graphics.FillRectangle(brush, firstTabRect.X, GetTabRect(index).Bottom + 2 - TabBottomBorderHeight, width, TabBottomBorderHeight);
    }

    private void DrawTabSelected(int index, Graphics graphics)
    {
        var borderColors = TabControlBorderColor.GetColors(PaintState.Normal);
        using var selectedTabbrush = new SolidBrush(borderColors.Selected);
        var rect = GetTabRect(index);
        int height = TabBottomBorderHeight;
        var bottomBorderRect = new Rectangle()
        {
            X = rect.X,
            Y = rect.Bottom + 2 - TabBottomBorderHeight,
            Width = rect.Width,
            Height = height
        };
        graphics.FillRectangle(selectedTabbrush, bottomBorderRect);
    }

    private void DrawTab(int index, Graphics graphics)
    {
        CheckBoxColors labelColors = FlatLabelColor.GetColors(GetPaintState());
        Color backColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);
        var tp = TabPages[index];
        var rect = GetTabRect(index);
        TextRenderer.DrawText(graphics, tp.Text, Font, rect, labelColors.ForeColor, backColor, FlatPaint.GetTextFormatFlags(TextAlign));
        // Only the selected tab gets the focus rectangle, trimmed by 2 pixels at the bottom.
        if (_isFocused && index == SelectedIndex)
        {
            var focusRect = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height - 2);
            ControlPaint.DrawFocusRectangle(graphics, focusRect, labelColors.ForeColor, backColor);
        }
    }

    private PaintState GetPaintState()
    {
        if (!Enabled)
        {
            return PaintState.Disabled;
        }
        return PaintState.Normal;
    }

    protected override void OnEnter(EventArgs e)
    {
        _isFocused = true;
        Invalidate();
        base.OnEnter(e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
        _isFocused = true;
        Invalidate();
        base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        _isFocused = false;
        Invalidate();
        base.OnLostFocus(e);
    }

    protected override void OnLeave(EventArgs e)
    {
        _isFocused = false;
        Invalidate();
        base.OnLeave(e);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        Invalidate();
    }

    protected override void OnParentBackColorChanged(EventArgs e)
    {
        base.OnParentBackColorChanged(e);
        Invalidate();
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        Invalidate();
    }

    protected override void WndProc(ref Message m)
    {
        base.WndProc(ref m);
        if (!DesignMode)
        {
            // Outside the designer, WinApi.ShowScrollBar is called with a show value of 0 after
            // every message the base handles.
            WinApi.ShowScrollBar(Handle, 3, 0);
        }
    }

    protected override CreateParams CreateParams
    {
        get
        {
            var cp = base.CreateParams;
            if (_isMirrored)
            {
                cp.ExStyle |= 0x0400000 | 0x0100000; // WS_EX_LAYOUTRTL & WS_EX_NOINHERITLAYOUT
            }
            return cp;
        }
    }

    /// <summary>
    /// Stands in for TabControl.GetTabRect on negative indexes by returning an empty rectangle
    /// instead of passing the index to the base, so the border strip can still be placed when
    /// SelectedIndex is -1.
    /// </summary>
    private Rectangle GetTabRect(int index)
    {
        if (index < 0)
        {
            return new Rectangle();
        }
        return base.GetTabRect(index);
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        // Moves focus into the selected page before the base handles the wheel, so the page is the
        // focused control at that point.
        if (SelectedIndex != -1 && !TabPages[SelectedIndex].Focused)
        {
            TabPages[SelectedIndex].Select();
            TabPages[SelectedIndex].Focus();
        }

        base.OnMouseWheel(e);
    }
}
