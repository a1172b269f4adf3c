/*
 * A Button that paints itself in a flat style, with colors chosen from a paint state built from
 * enabled, hover, press and focus flags. Mouse, keyboard and focus overrides update those flags
 * and call Invalidate. OnPaint reads the flags through GetPaintState and then draws the
 * background, the border, an optional character icon and the text. The icon properties forward to
 * one owned CharacterIcon. The constructor subscribes to the shared FlatOptions Changed event to
 * reapply the font, and Dispose removes that handler.
 */
using FlatCake.Colors;
using FlatCake.Drawing;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FlatCake.Design;

namespace FlatCake.Controls;

[Designer(typeof(FlatButtonDesigner))]
[ToolboxBitmap(typeof(Button))]
[DefaultEvent(nameof(Button.Click))]
public sealed class FlatButton : Button
{
    #region Private Fields
    /// <summary>
    /// The button owns this icon and disposes it in Dispose. Text starts empty, so OnPaint takes
    /// the text-only path until IconText is set.
    /// </summary>
    private readonly CharacterIcon _icon = new()
    {
        Shape = FlatIconShape.None,
        Size = 20,
        ShapeBorderWidth = 2,
        Padding = new Padding(0),
        Text = string.Empty
    };
    /// <summary>
    /// The event overrides below set these flags, and GetPaintState combines them into a single
    /// state.
    /// </summary>
    private bool _highlight, _isHovered, _isPressed, _isFocused;
    #endregion

    //-------------------------------------//

    #region Constructor
    public FlatButton()
    {
        // UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint. ResizeRedraw
        // repaints after a resize so the border tracks the new size.
        SetStyle(
            ControlStyles.OptimizedDoubleBuffer |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.ResizeRedraw |
            ControlStyles.UserPaint,
            true
        );
        // Any subscription added here needs the matching unsubscribe in Dispose.
        FlatOptions.Options.Changed += FlatCake_Changed;
        UpdateColorsAndFonts();
    }

    void FlatCake_Changed(object? sender, EventArgs e)
    {
        UpdateColorsAndFonts();
    }

    void UpdateColorsAndFonts()
    {
        FlatOptions.Options.SetButtonFont(this);
        // Refresh repaints at once, so a font or mode change shows without waiting for another
        // invalidation.
        Refresh();
    }
    #endregion

    //-------------------------------------//

    #region Dispose
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            FlatOptions.Options.Changed -= FlatCake_Changed;
            _icon?.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    //-------------------------------------//

    #region Properties
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Highlight
    {
        get => _highlight;
        set
        {
            _highlight = value;
            Invalidate();
        }
    }

    [Category("Icon")]
    [DefaultValue(FlatIconShape.None)]
    public FlatIconShape IconBorder
    {
        get => _icon.Shape;
        set
        {
            _icon.Shape = value;
            Invalidate();
        }
    }

    [Category("Icon")]
    [DefaultValue(2)]
    public int IconBorderWidth
    {
        get => _icon.ShapeBorderWidth;
        set
        {
            _icon.ShapeBorderWidth = value;
            Invalidate();
        }
    }

    [Category("Icon")]
    [DefaultValue(0)]
    public Padding IconPadding
    {
        get => _icon.Padding;
        set
        {
            _icon.Padding = value;
            Invalidate();
        }
    }

    [DefaultValue(20)]
    public int IconSize
    {
        get => _icon.Size;
        set
        {
            // Of these properties, only IconSize skips the repaint when the new value equals the
            // old one.
            if (_icon.Size != value)
            {
                _icon.Size = value;
                Invalidate();
            }
        }
    }

    [Category("Icon")]
    [DefaultValue("")]
    public string IconText
    {
        get => _icon.Text;
        set
        {
            _icon.Text = value;
            Invalidate();
        }
    }
    #endregion

    //-------------------------------------//

    #region Paint
    protected override void OnPaint(PaintEventArgs e)
    {
        var paintState = GetPaintState();
        var colors = FlatButtonColor.GetColors(paintState);
        // Clear fills the whole surface with the state's back color before the border, icon and
        // text are drawn on top.
        e.Graphics.Clear(colors.BackColor);

        // Focused draws a two-pixel border as two nested rectangles, and every other state draws
        // one. The sizes subtract 1 because DrawRectangle's outline covers width plus 1 pixels.
        // For example, a 125x36 button gets 0,0,124,35, which ends on its last pixel.
        if (paintState == PaintState.Focused)
        {
            using Pen focusedPen = new(colors.BorderColor);
            var borderRect = new Rectangle(0, 0, Width - 1, Height - 1);
            e.Graphics.DrawRectangle(focusedPen, borderRect);
            // The inner ring is inset one pixel on every side, so its size shrinks by 2 more.
            borderRect = new Rectangle(1, 1, Width - 3, Height - 3);
            e.Graphics.DrawRectangle(focusedPen, borderRect);
        }
        else
        {
            using Pen pen = new(colors.BorderColor);
            var borderRect = new Rectangle(0, 0, Width - 1, Height - 1);
            e.Graphics.DrawRectangle(pen, borderRect);
        }
        if (_icon.Text != string.Empty)
        {
            // The icon sits 4 px plus the left padding from the edge and is centered vertically.
            // For example, a height of 36 and an icon height of 20 give y = (36-20)/2 = 8.
            var iconPoint = new Point(4 + Padding.Left, (Height - _icon.Height) / 2);
            _icon.Draw(e.Graphics, iconPoint.X, iconPoint.Y, colors.ForeColor, colors.BackColor);
            if (!string.IsNullOrEmpty(Text))
            {
                // The text starts right after the icon and stops 2 px before the right padding. It
                // is one font line tall and centered vertically.
                var textPoint = new Point(iconPoint.X + _icon.Width, (Height - Font.Height) / 2);
                var textRectangle = new Rectangle(textPoint, new Size(Width - textPoint.X - 
                    Padding.Right - 2, Font.Height));

                TextRenderer.DrawText(e.Graphics, Text, Font, textRectangle, colors.ForeColor,
                    colors.BackColor, FlatPaint.GetTextFormatFlags(TextAlign));
            }
        }
        else
        {
            // Without icon text, the text is aligned by TextAlign within the whole client
            // rectangle.
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, colors.ForeColor,
                    colors.BackColor, FlatPaint.GetTextFormatFlags(TextAlign));
        }
    }

    /// <summary>
    /// The check order sets precedence. Disabled beats everything, then hover only while not
    /// pressed, then pressed, then focus. So a focused button under the mouse paints Hover, not
    /// Focused.
    /// </summary>
    private PaintState GetPaintState()
    {
        if (!Enabled)
            return PaintState.Disabled;

        if (_isHovered && !_isPressed)
            return PaintState.Hover;

        if (_isPressed)
            return PaintState.Pressed;

        if (_isFocused)
            return PaintState.Focused;

        return PaintState.Normal;
    }
    #endregion

    //-------------------------------------//

    #region Events
    protected override void OnEnter(EventArgs e)
    {
        // Entering and losing focus are each handled in two overrides that set the same flags.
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
        // Losing focus also clears hover and pressed, so the button does not stay drawn pressed
        // after focus moves away mid-press.
        _isFocused = false;
        _isHovered = false;
        _isPressed = false;
        Invalidate();
        base.OnLostFocus(e);
    }

    protected override void OnLeave(EventArgs e)
    {
        _isFocused = false;
        _isHovered = false;
        _isPressed = false;
        Invalidate();
        base.OnLeave(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Space sets both hover and pressed, which GetPaintState resolves to Pressed.
        if (e.KeyCode == Keys.Space)
        {
            _isHovered = true;
            _isPressed = true;
            Invalidate();
        }
        base.OnKeyDown(e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        // Releasing any key, not only Space, clears both flags. This clears hover even while the
        // mouse is still over the button.
        _isHovered = false;
        _isPressed = false;
        Invalidate();
        base.OnKeyUp(e);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        _isHovered = true;
        Invalidate();
        base.OnMouseEnter(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // Only the left mouse button shows the pressed state.
        if (e.Button == MouseButtons.Left)
        {
            _isPressed = true;
            Invalidate();
        }
        base.OnMouseDown(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        // Leaving clears hover but not pressed, so a held button paints Pressed.
        _isHovered = false;
        Invalidate();
        base.OnMouseLeave(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        // Releasing any mouse button clears pressed.
        _isPressed = false;
        Invalidate();
        base.OnMouseUp(e);
    }
    #endregion

    //-------------------------------------//

    #region GetPreferredSize
    public override Size GetPreferredSize(Size proposedSize)
    {
        // The size starts at zero, so empty text adds nothing. The caller's proposedSize is
        // replaced so the text is measured without a size limit.
        var prefSize = new Size(0, 0);
        if (!string.IsNullOrEmpty(Text))
        {
            using var g = CreateGraphics();
            proposedSize = new Size(int.MaxValue, int.MaxValue);
            prefSize = TextRenderer.MeasureText(g, Text, Font, proposedSize, FlatPaint.GetTextFormatFlags(TextAlign));
        }
        if (!string.IsNullOrEmpty(IconText))
        {
            // The icon adds its width, and the height becomes the taller of the text and the icon.
            prefSize.Width += _icon.Width;
            prefSize.Height = Math.Max(prefSize.Height, _icon.Height);
        }
        // This adds 4 px plus padding in each direction. For example, 50x15 text with no icon and
        // zero padding gives 54x19.
        var height = prefSize.Height + 4 + Padding.Top + Padding.Bottom;
        var width = prefSize.Width + 4 + Padding.Left + Padding.Right;
        // A MaximumSize dimension of 0 means no limit, so int.MaxValue becomes the upper bound.
        // Math.Clamp throws if the minimum exceeds the maximum.
        height = Math.Clamp(height, MinimumSize.Height,
            MaximumSize.Height == 0 ? int.MaxValue : MaximumSize.Height);

        return new Size(Math.Clamp(width, MinimumSize.Width,
            MaximumSize.Width == 0 ? int.MaxValue : MaximumSize.Width), height);
    }
    #endregion

    //-------------------------------------//

    #region OnEnabledChanged
    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        // Repaints so the Disabled colors appear or clear immediately.
        Invalidate();
    }
    #endregion

    //-------------------------------------//
}
