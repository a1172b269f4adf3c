/*
 * Repaints a GroupBox entirely with a themed border, square or rounded and of configurable width,
 * whose top edge runs through the middle of the caption. The caption is placed LabelIndent pixels
 * from the left or, when negative, from the right, over a background fill that hides the border
 * behind it. The font follows the shared FlatOptions label font, subscribed in the constructor and
 * unsubscribed in Dispose, unless StaticFontSize pins it to a fixed size.
 */
using FlatCake.Colors;
using FlatCake.Drawing;
using System.ComponentModel;

namespace FlatCake.Controls;

/// <seealso cref="System.Windows.Forms.GroupBox" />
public class FlatGroupBox : GroupBox
{
    private IContainer? components = null;

    private int _borderWidth;
    private int _borderRadius;
    private int _labelIndent;
    private float _staticFontSize;
    private Font? _staticFont;

    public FlatGroupBox()
    {
        _borderWidth = 1;
        _borderRadius = 0;
        _labelIndent = 10;
        InitializeComponent();

        FlatOptions.Options.Changed += FlatCake_Changed;
        UpdateColorsAndFonts();
    }

    private void FlatCake_Changed(object? sender, EventArgs e)
    {
        UpdateColorsAndFonts();
    }

    private void UpdateColorsAndFonts()
    {
        // A nonzero StaticFontSize keeps the shared label family but fixes the size; otherwise the
        // shared label font is applied.
        var oldFont = _staticFont;
        if (StaticFontSize != 0)
        {
            _staticFont = new Font(FlatOptions.Options.LabelFont.FontFamily, StaticFontSize);
            Font = _staticFont;
        }
        else
        {
            _staticFont = null;
            FlatOptions.Options.SetLabelFont(this);
        }
        // On .NET Framework, setting an equal font keeps the old one in Font: it is not disposed.
        if (oldFont != Font)
            oldFont?.Dispose();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
            FlatOptions.Options.Changed -= FlatCake_Changed;
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
    }

    [Category("Behavior"), DefaultValue(0f), Description("When set to a value other than zero, the Font will stay this size. Intended only for layouts where changing the height would be tedious or impractical.")]
    public float StaticFontSize
    {
        get => _staticFontSize;
        set
        {
            _staticFontSize = value;
            // Only positive sizes are applied at once; setting 0 keeps the current font until the
            // next FlatOptions change.
            if (_staticFontSize > 0)
                UpdateColorsAndFonts();
        }
    }

    [Category("Appearance"), DefaultValue(1)]
    public int BorderWidth
    {
        get => _borderWidth;
        set
        {
            // Repaints only when the value changes; BorderRadius and LabelIndent follow the same
            // rule.
            if (value != _borderWidth)
            {
                _borderWidth = value;
                Invalidate();
            }
        }
    }

    [Category("Appearance"), DefaultValue(0)]
    public int BorderRadius
    {
        get => _borderRadius;
        set
        {
            if (value != _borderRadius)
            {
                _borderRadius = value;
                Invalidate();
            }
        }
    }

    [Category("Appearance"), DefaultValue(10)]
    public int LabelIndent
    {
        get => _labelIndent;
        set
        {
            if (value != _labelIndent)
            {
                _labelIndent = value;
                Invalidate();
            }
        }
    }
    
    protected override void OnPaint(PaintEventArgs e)
    {
        var g = e.Graphics;

        var cbColors = FlatCheckBoxColor.GetColors(PaintState.Normal);
        var backColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);

        g.Clear(backColor);

        // Label Size
        var labelSize = g.MeasureString(Text, Font);

        // The border starts half the caption height down so the caption straddles the top line; a
        // caption 16 pixels high moves the top edge to Y 8.
        var bounds = new Rectangle(ClientRectangle.X, ClientRectangle.Y + (int)(labelSize.Height / 2f), ClientRectangle.Width - 1, ClientRectangle.Height - (int)(labelSize.Height / 2f) - 1);

        // A pen strokes centred on its path, so the left edge and height shift by half the width:
        // width 1 gives X 1, width 2 gives X 1 and width 3 gives X 2.
        var x = _borderWidth % 2 == 0 ? bounds.X + (_borderWidth / 2) : bounds.X + 1 + (_borderWidth / 2);
        var height = _borderWidth % 2 == 0 ? bounds.Height - _borderWidth / 2 : bounds.Height - 1 - (_borderWidth / 2);
        // Get painting rectangle
        var paintingRectangle = new Rectangle(x, bounds.Y, bounds.Width - 1, height);
        using var solidBrush = new SolidBrush(FlatOptions.Options.BorderColor);
        using var pen = new Pen(solidBrush, _borderWidth);
        if (_borderRadius == 0)
            g.DrawRectangle(pen, paintingRectangle);
        else
            g.DrawRoundedRectangle(pen, paintingRectangle, _borderRadius);

        if (Text.Length > 0)
        {
            using var foreSolidBrush = new SolidBrush(cbColors.ForeColor);
            using var backSolidBrush = new SolidBrush(backColor);

            var size = bounds.Width;
            // The indent is clamped to plus or minus the bounds width, and a negative value then
            // counts from the right edge: width 200, indent -10 and a caption 50 wide give offset
            // 140.
            var offset = _labelIndent < 0
                ? Math.Max(0 - size, _labelIndent)
                : Math.Min(size, _labelIndent);

            // Handle wrapping.
            offset = offset < 0
                ? bounds.Width + offset - (int)labelSize.Width
                : offset;

            // Fill behind the label.
            g.FillRectangle(backSolidBrush, offset, 0f, labelSize.Width, labelSize.Height);

            // Draw the label.
            g.DrawString(Text, Font, foreSolidBrush, offset, 0f);
        }
    }
}
