/*
 * A button that draws itself as flat link text. It takes its font from the shared options through
 * SetLabelFont, both at construction and whenever the options' Changed event fires, and Dispose
 * removes that handler. OnPaint clears to the form background for the current mode, draws the text
 * in label colors chosen by enabled state, and adds a focus rectangle while _isFocused is set. The
 * focus, key and mouse overrides set or clear that flag or simply invalidate, so each state change
 * leads to a repaint.
 */
using FlatCake.Colors;
using FlatCake.Design;
using System.ComponentModel;

namespace FlatCake.Controls;

/// <summary>
/// Class FlatLink.
/// </summary>
[Designer(typeof(FlatLinkDesigner))]
[ToolboxBitmap(typeof(LinkLabel))]
[DefaultEvent("Click")]
public sealed class FlatLink : Button
{
    #region variables

    /// <summary>
    /// Set by OnEnter and OnGotFocus, cleared by OnLostFocus and OnLeave, and read only by OnPaint
    /// to decide whether to draw the focus rectangle.
    /// </summary>
    private bool _isFocused;

    #endregion variables

    #region methods

    public FlatLink()
    {
        //needed styles to reduce flickering
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        // The shared options object keeps a reference to this control through this handler, so
        // Dispose must unsubscribe it.
        FlatOptions.Options.Changed += FlatCake_Changed;
        UpdateColorsAndFonts();
    }

    private void FlatCake_Changed(object? sender, EventArgs e)
    {
        UpdateColorsAndFonts();
    }

    private void UpdateColorsAndFonts()
    {
        FlatOptions.Options.SetLabelFont(this);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            FlatOptions.Options.Changed -= FlatCake_Changed;
        }
        base.Dispose(disposing);
    }

    #endregion methods

    #region paint

    protected override void OnPaint(PaintEventArgs e)
    {
        CheckBoxColors selectedColor = FlatLabelColor.GetColors(GetPaintState());
        var backgroundColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);
        // The control clears to the form background for the mode, not to its own BackColor, so the
        // link blends into the form.
        e.Graphics.Clear(backgroundColor);
        // Draw text.
        //always use GDI. It aligns much better what the user will see after ALT+tabbing.
        TextRenderer.DrawText(e.Graphics,
                                Text,
                                Font,
                                ClientRectangle,
                                selectedColor.ForeColor,
                                backgroundColor,
                                FlatPaint.GetTextFormatFlags(TextAlign));
        // Draw FocusRectangle if focused
        if (_isFocused)
        {
            // Uses the same fore and back colors as the text, so the focus rectangle matches the
            // link.
            ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle, selectedColor.ForeColor, backgroundColor);
        }
    }

    private PaintState GetPaintState()
    {
        // GetPaintState yields only Disabled or Normal, so hover or press never change the colors;
        // those invalidations repaint with the same state.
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

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Only Space causes a repaint on key down, while every key up repaints.
        if (e.KeyCode == Keys.Space)
        {
            Invalidate();
        }
        base.OnKeyDown(e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        Invalidate();
        base.OnKeyUp(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            Invalidate();
        }
        base.OnMouseDown(e);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        Invalidate();
        base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        Invalidate();
        base.OnMouseLeave(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        Invalidate();
        base.OnMouseUp(e);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        Invalidate();
    }

    #endregion paint
}
