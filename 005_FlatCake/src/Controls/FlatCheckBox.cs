/*
 * Draws a checkbox entirely by hand: the box is a glyph from an icon font, sized from the font and
 * the control height, and its colors come from a paint state. The hover, press and focus flags
 * behind that state are set by the mouse, key and focus overrides, and each change invalidates the
 * control. When the shared FlatOptions raise Changed, the font is applied again, either as a fixed
 * size or as the shared label font. The box size is then recomputed and the control repainted. The
 * handler is removed in Dispose.
 */
using System.ComponentModel;
using FlatCake.Colors;
using FlatCake.Design;

namespace FlatCake.Controls
{
    [System.ComponentModel.Designer(typeof(FlatCheckBoxDesigner))]
    [ToolboxBitmap(typeof(CheckBox))]
    public sealed class FlatCheckBox : CheckBox
    {
        /// <summary>
        /// Hover, press and focus flags; GetPaintState combines them with Enabled to pick the color
        /// set.
        /// </summary>
        bool isHovered;
        bool isPressed;
        bool isFocused;
        /// <summary>
        /// Zero means the font follows the shared label font; any other value fixes the font size.
        /// </summary>
        float _staticFontSize;
        /// <summary>
        /// Font this control creates when StaticFontSize is non-zero; it is disposed when a newer
        /// one replaces it.
        /// </summary>
        Font _staticFont;
        /// <summary>
        /// Half the box edge in pixels, cached from GetBoxHalfHeight; it drives the icon size, icon
        /// position and text offset.
        /// </summary>
        int _boxHalfHeight;
public FlatCheckBox()
{
// UserPaint with AllPaintingInWmPaint leaves all drawing, background included, to OnPaint;
// ResizeRedraw repaints the control after every resize.
SetStyle(ControlStyles.OptimizedDoubleBuffer
| ControlStyles.ResizeRedraw | ControlStyles.UserPaint
| ControlStyles.AllPaintingInWmPaint, true);

// Internal use and/or for designer
FlatOptions.Options.Changed += FlatCake_Changed;
// Runs once here so the font and box size are set before the first paint.
UpdateColorsAndFonts();
}

private void FlatCake_Changed(object sender, EventArgs e) {
UpdateColorsAndFonts();
}

private void UpdateColorsAndFonts() {
// A non-zero size builds a font from the label font's family at that size; zero hands the font
// over to SetLabelFont.
if (StaticFontSize != 0) {
var previousFont = _staticFont;
_staticFont = new(FlatOptions.Options.LabelFont.FontFamily, StaticFontSize);
Font = _staticFont;
// .NET's Font setter keeps the control's own font when the new one is equal to it
if (previousFont != Font) {
previousFont?.Dispose();
}
}
else {
FlatOptions.Options.SetLabelFont(this);
}

// The box size depends on Font, so it must be recomputed after any font change.
_boxHalfHeight = GetBoxHalfHeight();

Refresh();
}

protected override void Dispose(bool disposing)
{
if (disposing)
FlatOptions.Options.Changed -= FlatCake_Changed;
base.Dispose(disposing);
}

[Browsable(false)]
public override Color ForeColor {
get => base.ForeColor;
set {
base.ForeColor = value;
Invalidate();
}
}

[Category("Behavior")]
[DefaultValue(0f)]
[Description("When set to a value other than zero, the Font will stay this size. Intended only for layouts where changing the height would be tedious or impractical.")]
public float StaticFontSize { 
    get => _staticFontSize;
    set {
        // Same value is ignored, so no font is rebuilt or disposed for it.
        if (_staticFontSize != value) {
            _staticFontSize = value;
            UpdateColorsAndFonts();
        }
    }
}

        protected override void OnPaint(PaintEventArgs e)
        {
            CheckBoxColors ck_colors = FlatCheckBoxColor.GetColors(GetPaintState());
            Color backcolor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);
            e.Graphics.Clear(backcolor);

            // While pressed, the two glyphs are swapped relative to Checked; the icon is 2h+1
            // pixels square for a half-height h.
            using (var iconfont = FlatIcon.GetFont(_boxHalfHeight * 2, true)) 
            using (var icon = FlatIcon.GetIconImage(isPressed ? !Checked ? '\uE73A' : '\uE739' : Checked ? '\uE73A' : '\uE739', _boxHalfHeight * 2 + 1, iconfont, ck_colors.BorderColor))
            {
                // Top = Height/2 - h centers the icon vertically; e.g. Height 24, h 6 gives y 6.
                e.Graphics.DrawImage(icon, 0, Height / 2 - _boxHalfHeight);
                // Text starts 3h in, e.g. h 6 puts it at x 18, five pixels past the 13-pixel icon.
                Rectangle textRect = new(_boxHalfHeight * 3, 0, Width - _boxHalfHeight * 3, Height);
                TextRenderer.DrawText(e.Graphics, Text, Font, textRect, ck_colors.ForeColor, backcolor, FlatPaint.GetTextFormatFlags(TextAlign));
                if (isFocused)
                {
                    // The focus rectangle is drawn inside the text area, not around the box.
                    Rectangle lineRect = Rectangle.Inflate(textRect, -2, -1);
                    ControlPaint.DrawFocusRectangle(e.Graphics, lineRect, ck_colors.ForeColor, backcolor);
                }
            }
        }

        /// <summary>
        /// Get the half of the height that the box and icon will use.
        /// </summary>
        int GetBoxHalfHeight() 
        {
            // Example: Font.Height 16, Height 24 gives min 16, times 0.8 is 12.8, floored to 12,
            // halved to 6; a min of 17 gives 13.6, then 13, then 6.5, truncated to 6.
            return (int)(Math.Floor(Math.Min(Font.Height, Height) * 0.8)/2);
        }

        PaintState GetPaintState()
        {
            // Order sets priority: Disabled beats all, Hover shows only while not pressed, then
            // Pressed, then Focused.
            if (!Enabled) return PaintState.Disabled;
            if (isHovered && !isPressed) return PaintState.Hover;
            if (isPressed) return PaintState.Pressed;
            if (isFocused) return PaintState.Focused;
            return PaintState.Normal;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            isFocused = true;
            Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            isFocused = false;
            isHovered = false;
            isPressed = false;
            Invalidate();
            base.OnLostFocus(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            isFocused = true;
            Invalidate();
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            isFocused = false;
            isHovered = false;
            isPressed = false;
            Invalidate();
            base.OnLeave(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Space is drawn as hover plus press; the base class toggles Checked.
            if (e.KeyCode == Keys.Space)
            {
                isHovered = true;
                isPressed = true;
                Invalidate();
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Any key release clears both flags, not just Space.
            isHovered = false;
            isPressed = false;
            Invalidate();
            base.OnKeyUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button shows the pressed look.
            if (e.Button == MouseButtons.Left)
            {
                isPressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            isHovered = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            isHovered = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            isPressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // Recomputed before base runs so the repaint from ResizeRedraw uses the new box size.
            _boxHalfHeight = GetBoxHalfHeight();
            base.OnResize(e);
        }

        /// <summary>
        /// proposedSize is ignored: text is measured unconstrained, then 4h is added for the box
        /// and gap, e.g. h 6 adds 24 pixels; the height is the text height.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size;

            using (Graphics graphics = CreateGraphics())
            {
                proposedSize = new Size(int.MaxValue, int.MaxValue);
                size = TextRenderer.MeasureText(graphics, Text, Font, proposedSize, FlatPaint.GetTextFormatFlags(TextAlign));
                size.Width += _boxHalfHeight * 4;
            }

            return size;
        }

protected override void OnCheckedChanged(EventArgs e)
{
base.OnCheckedChanged(e);
// The Checked change is shown through a repaint, since the glyph is drawn in OnPaint.
Invalidate();
}

protected override void OnEnabledChanged(EventArgs e)
{
base.OnEnabledChanged(e);
Invalidate();
}
}
}
