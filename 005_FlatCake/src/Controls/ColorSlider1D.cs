/*
 * Draws a vertical color slider straight onto the control with CreateGraphics. The parts are a
 * 256-row gradient strip, a border around it, and a triangular marker on each side at the current
 * row. The selected color is held twice, as HSB in hsb and as RGB in rgb; the HSB and RGB setters
 * and SetCurrentColor each rebuild one from the other so the two stay in step. Keyboard and mouse
 * input both go through SliderMoved, which clamps the row, moves the markers, recomputes the color
 * and raises SelectionChanged. Axis picks the channel the strip varies; the other channels come
 * from the current color. Marker colors follow the global FlatOptions light or dark mode.
 */
using CalnoVia.Colors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FlatCake.Controls;

/// <summary>
/// A control that allows to select a value from one-dimensional palette.
/// </summary>
public partial class ColorSlider1D : UserControl
{
    /// <summary>
    /// Thrown by GetColorMap, ResetSlider and SetCurrentColor when the axis is none of the six
    /// values they handle.
    /// </summary>
    private const string kUnrecognizedColorAxis = "Unexpected ColorAxis value";

    /// <summary>
    /// The width of the arrow pointing to the current position in sliders that
    /// are adjacent to a <see cref="ColorMap2D"/>.
    /// </summary>
    private const int kMarkerWidth = 6;

    /// <summary>
    /// The height of the arrow pointing to the current position in sliders that
    /// are adjacent to a <see cref="ColorMap2D"/>.
    /// </summary>
    private const int kMarkerHeight = 11;

    /// <summary>
    /// One half of the height of the arrow pointing to the current position
    /// in sliders that are adjacent to a <see cref="ColorMap2D"/>.
    /// </summary>
    private const int kMarkerOffset = 5;

    /// <summary>
    /// The thickness of a border in pixels.
    /// </summary>
    private const int kBorderThickness = 1;

    /// <summary>
    /// The offset of a border from a control edge in pixels.
    /// </summary>
    private const int kBorderOffset = 4;

    /// <summary>
    /// The horizontal offset of a palette from a control edge in pixels.
    /// </summary>
    private const int kMapOffsetX = kMarkerWidth + kBorderThickness;

    /// <summary>
    /// The vertical offset of a palette from a control edge in pixels.
    /// </summary>
    private const int kMapOffsetY = kMarkerOffset;

    /// <summary>
    /// The height of a palette in pixels.
    /// </summary>
    private const int kMapHeight = byte.MaxValue + 1;

    /// <summary>
    /// Represents double 255 for operations that require double type.
    /// </summary>
    private const double kDoubleColorMax = byte.MaxValue;

    /// <summary>
    /// Represents color byte max value 255.
    /// </summary>
    private const int kByteColorMax = byte.MaxValue;

    /// <summary>
    /// Per-row channel source for the RGB axes: given a strip row and the strip height, returns
    /// that channel's byte for the row. The two channels not being edited ignore the row and return
    /// the current color's component.
    /// </summary>
    private delegate byte GetByteByColor(int y, int height);
    /// <summary>
    /// Per-row color source for the HSB axes: returns the whole color for a strip row.
    /// </summary>
    private delegate Color GetColorByHsb(int y, int height);

    /// <summary>
    /// Raised from SliderMoved after the row changes, with the new RGB color, 0 and the marker row.
    /// </summary>
    public event EventHandler<ColorControlChangedEventArgs>? SelectionChanged;

    /// <summary>
    /// Top row of the marker, which is also the strip row of the selected value. Row 0 is the
    /// channel maximum and row 255 the minimum. DrawArrows keeps it within 0..255.
    /// </summary>
    private int markerStartY;
    /// <summary>
    /// Set by a left-button press and cleared on release; while it is set, mouse moves drag the
    /// marker.
    /// </summary>
    private bool isDragging;
    /// <summary>
    /// hsb and rgb describe one color; assigning one to the other relies on implicit conversions
    /// between ColorHsb and Color.
    /// </summary>
    private ColorHsb hsb;
    private Color rgb;
    private ColorAxis colorAxis;
    /// <summary>
    /// Set in UpdateColorsAndFonts; the focused color fills the markers while the control has
    /// focus.
    /// </summary>
    private Color _markerColor;
    private Color _markerFocusedColor;

    /// <summary>
    /// Starts with hue, saturation and brightness all at 1.0 on the red axis. Subscribing to the
    /// options event lets the options object hold this control until Dispose removes the handler.
    /// </summary>
    public ColorSlider1D()
    {
        InitializeComponent();

        // UserPaint makes the control draw itself. TabStop lets it take focus, which it needs in
        // order to receive arrow keys.
        SetStyle(ControlStyles.UserPaint, true);
        TabStop = true;
        hsb = new ColorHsb(1.0, 1.0, 1.0);
        rgb = hsb;
        colorAxis = ColorAxis.EditableR;
        FlatOptions.Options.Changed += FlatCake_Changed;
        UpdateColorsAndFonts();
    }

    /// <summary>
    /// Event handler for FlatOptions.Options - updates colors if the user changes options
    /// </summary>
    private void FlatCake_Changed(object? sender, EventArgs e)
    {
        // Only the marker colors change here and no repaint is requested, so the new colors appear
        // on the next redraw.
        UpdateColorsAndFonts();
    }

    /// <summary>
    /// Need to update colors for changes to the Options object
    /// </summary>
    private void UpdateColorsAndFonts()
    {
        // handle light/dark mode colors
        if (FlatOptions.Options.Mode == Colors.FlatMode.Light)
        {
            // The focused color is the same in both modes; only the idle marker color differs.
            _markerColor = CssColor.GetColor("666");
            _markerFocusedColor = CssColor.GetColor("F00");
        }
        else
        {
            _markerColor = CssColor.GetColor("CCC");
            _markerFocusedColor = CssColor.GetColor("F00");
        }
    }

    /// <summary>
    /// Gets or sets a value of this <see cref="ColorSlider1D"/>.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public ColorAxis Axis
    {
        get => colorAxis;
        set
        {
            // The color itself stays the same. The marker moves to where that color lies on the
            // new axis, and the strip is rebuilt for that axis.
            colorAxis = value;
            ResetSlider();
            RedrawAll();
        }
    }

    /// <summary>
    /// Gets or sets a currently selected value of this <see cref="ColorSlider1D"/> in
    /// HSB color system.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorHsb HSB
    {
        get => hsb;
        set
        {
            // The border is not redrawn here; ResetSlider redraws the markers and DrawContent
            // redraws the strip.
            hsb = value;
            rgb = hsb;
            ResetSlider();
            DrawContent();
        }
    }

    /// <summary>
    /// Gets or sets a currently selected value of this <see cref="ColorSlider1D"/> in
    /// RGB color system.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color RGB
    {
        get => rgb;
        set
        {
            rgb = value;
            hsb = rgb;
            ResetSlider();
            DrawContent();
        }
    }

    /// <summary>
    /// Raises the <see cref="SelectionChanged"/> event.
    /// </summary>
    /// <param name="e">An EventArgs that contains the event data.</param>
    protected virtual void OnSelectionChanged(ColorControlChangedEventArgs e)
    {
        SelectionChanged?.Invoke(this, e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        // The marker fill depends on Focused, so the markers are redrawn whenever focus changes.
        RedrawAll();
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        RedrawAll();
    }

    protected override bool IsInputKey(Keys keyData)
    {
        // Returning true for the arrow keys, with or without Shift, makes them reach OnKeyDown;
        // otherwise the form would use them to move focus.
        switch (keyData)
        {
            case Keys.Left:
            case Keys.Up:
            case Keys.Right:
            case Keys.Down:
            case Keys.Shift | Keys.Left:
            case Keys.Shift | Keys.Up:
            case Keys.Shift | Keys.Right:
            case Keys.Shift | Keys.Down:
                return true;
            default:
                return base.IsInputKey(keyData);
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);

        // Shift moves eight rows per arrow press; PageUp and PageDown always move eight.
        int delta = e.Shift ? 8 : 1;

        switch (e.KeyCode)
        {
            case Keys.Up:
                // Moving up lowers the row, which raises the value because row 0 is the top of the
                // range.
                SliderMoved(markerStartY - delta);
                break;
            case Keys.Down:
                SliderMoved(markerStartY + delta);
                break;
            case Keys.PageUp:
                SliderMoved(markerStartY - 8);
                break;
            case Keys.PageDown:
                SliderMoved(markerStartY + 8);
                break;
            case Keys.Home:
                SliderMoved(0);
                break;
            case Keys.End:
                // The 256 passed for End is clamped to 255 in SliderMoved, which selects the
                // minimum.
                SliderMoved(kMapHeight);
                break;
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        if (e.Button.HasFlag(MouseButtons.Left))
        {
            isDragging = true;
            // The strip starts 5 px below the top, so the cursor Y is shifted by kMarkerOffset to
            // put the marker's tip under the cursor. For example, a click at y = 105 selects row
            // 100.
            SliderMoved(e.Y - kMarkerOffset);
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        if (isDragging)
        {
            SliderMoved(e.Y - kMarkerOffset);
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        if (e.Button.HasFlag(MouseButtons.Left))
        {
            isDragging = false;
            // The release position is applied as well, so the value ends where the button came up.
            SliderMoved(e.Y - kMarkerOffset);
        }
    }

    private void SliderMoved(int y)
    {
        // A drag above the control gives a negative y, which clamps to 0; a drag below it clamps
        // to 255.
        y = ColorExtensions.LimitToRange(y, 0, kByteColorMax);

        // An unchanged row skips the redraw and the event, so mouse moves within one row do not
        // raise SelectionChanged repeatedly.
        if (y == markerStartY)
        {
            return;
        }

        // DrawArrows stores y in markerStartY, and SetCurrentColor reads it, so this order is
        // required.
        DrawArrows(y, false);
        SetCurrentColor();
        OnSelectionChanged(new ColorControlChangedEventArgs(rgb, 0, markerStartY));
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        RedrawAll();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        // Paint redraws all three parts through CreateGraphics instead of e.Graphics.
        RedrawAll();
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        RedrawAll();
    }

    private void RedrawAll()
    {
        // The order matters: the markers are drawn first and clear the side bands to the form's
        // background, then the border, then the strip.
        DrawArrows(markerStartY, true);
        DrawSliderBorder();
        DrawContent();
    }

    private void ClearSlider()
    {
        var parentForm = FindForm();

        // The side bands are filled with the parent form's BackColor, so nothing is cleared when
        // there is no form yet.
        if (parentForm == null)
        {
            return;
        }

        using (Graphics g = CreateGraphics())
        using (var brush = new SolidBrush(parentForm.BackColor))
        {
            // Fills the left and right marker columns over the full height, which erases the old
            // arrows before the new ones are drawn.
            g.FillRectangle(brush, 0, 0, kMarkerWidth, Height);
            g.FillRectangle(brush, Width - kMarkerWidth, 0, kMarkerWidth, Height);
        }
    }

    private void DrawArrows(int position, bool force)
    {
        position = ColorExtensions.LimitToRange(position, 0, kByteColorMax);

        // force redraws at the same row. Focus, paint and axis changes need this because the fill
        // or the background changed while the row did not.
        if (markerStartY == position && !force)
        {
            return;
        }

        markerStartY = position;

        ClearSlider();

        using (Graphics g = CreateGraphics())
        using (var pen = new Pen(FlatOptions.Options.BorderColor))
        using (var brush = new SolidBrush(Focused ? _markerFocusedColor : _markerColor))
        {
            // Right-pointing triangle on the left edge, closed back at its start. With position
            // 100 its points are (0,100), (5,105) and (0,110).
            var arrow = new Point[]
            {
                new Point(0, position),
                new Point(kMarkerOffset, position + kMarkerOffset),
                new Point(0, position + kMarkerHeight - 1),
                new Point(0, position),
            };

            g.FillPolygon(brush, arrow);
            g.DrawPolygon(pen, arrow);

            // The same triangle mirrored onto the right edge, with its tip at Width - 6.
            arrow[0] = new Point(Width - 1, position);
            arrow[1] = new Point(Width - kMarkerWidth, position + kMarkerOffset);
            arrow[2] = new Point(Width - 1, position + kMarkerHeight - 1);
            arrow[3] = new Point(Width - 1, position);

            g.FillPolygon(brush, arrow);
            g.DrawPolygon(pen, arrow);
        }
    }

    private void DrawSliderBorder()
    {
        // At the designer size of 24 by 265, w is 11 and h is 256, so the rectangle is drawn at
        // (6,4) with size 10 by 255.
        int w = Width - kMarkerWidth * 2 - kBorderThickness;
        int h = Height - kBorderOffset * 2 - kBorderThickness;

        using (Graphics g = CreateGraphics())
        using (var pen = new Pen(FlatOptions.Options.BorderColor))
        {
            g.DrawRectangle(pen, kMarkerWidth, kMapOffsetY - kBorderThickness,
                w - kBorderThickness, h - kBorderThickness);
        }
    }

    private void DrawContent()
    {
        // The strip is the width minus 7 px on each side and 256 rows tall, drawn at (7,5). At
        // width 24 it is 10 px wide.
        var rect = new Rectangle(0, 0, Width - kMapOffsetX * 2, kMapHeight);

        using (Bitmap bitmap = GetColorMap(rect, colorAxis))
        using (Graphics g = CreateGraphics())
        {
            g.DrawImageUnscaled(bitmap, kMapOffsetX, kMapOffsetY);
        }
    }

    private Bitmap GetColorMap(Rectangle rect, ColorAxis axis)
    {
        GetColorByHsb? getColorByHsb = null;
        GetByteByColor? getRed = null;
        GetByteByColor? getGreen = null;
        GetByteByColor? getBlue = null;

        // Each HSB axis gets one color function. Each RGB axis pairs GetByteColorY for the edited
        // channel with constant getters for the other two.
        switch (axis)
        {
            case ColorAxis.EditableX:
                getColorByHsb = GetColorByHue;
                break;
            case ColorAxis.EditableY:
                getColorByHsb = GetColorBySaturation;
                break;
            case ColorAxis.EditableZ:
                getColorByHsb = GetColorByBrightness;
                break;
            case ColorAxis.EditableR:
                getRed = GetByteColorY;
                getGreen = GetByteGreen;
                getBlue = GetByteBlue;
                break;
            case ColorAxis.EditableG:
                getRed = GetByteRed;
                getGreen = GetByteColorY;
                getBlue = GetByteBlue;
                break;
            case ColorAxis.EditableB:
                getRed = GetByteRed;
                getGreen = GetByteGreen;
                getBlue = GetByteColorY;
                break;
            default:
                throw new ArgumentException(kUnrecognizedColorAxis);
        }

        // The caller owns the returned bitmap; DrawContent disposes it through its using block.
        var bitmap = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppPArgb);
        BitmapData mapData = bitmap.LockBits(new Rectangle(0, 0,
            bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);

        // The switch sets either the HSB function or all three RGB getters, so the null-forgiving
        // operators in the else branch hold.
        if (getColorByHsb != null)
        {
            ColorTheMapByHsb(rect, mapData, getColorByHsb);
        }
        else
        {
            ColorTheMapByRgb(rect, mapData, getRed!, getGreen!, getBlue!);
        }

        bitmap.UnlockBits(mapData);

        return bitmap;
    }

    private unsafe void ColorTheMapByHsb(Rectangle rect, BitmapData mapData, GetColorByHsb getColorByHsb)
    {
        byte* pt0 = (byte*)mapData.Scan0;

        // Rows are filled in parallel. Each iteration writes only its own row's span of Stride
        // bytes, so no two iterations share bytes, and each row computes its color once.
        Parallel.For(rect.Top, rect.Bottom, y =>
        {
            Color color = getColorByHsb(y, kMapHeight);

            for (int x = rect.Left; x < rect.Right; x++)
            {
                // Each pixel takes three bytes, stored blue, green, red.
                byte* pt = pt0 + mapData.Stride * (y - rect.Top) + 3 * (x - rect.Left);
                pt[2] = color.R;
                pt[1] = color.G;
                pt[0] = color.B;
            }
        });
    }

    private Color GetColorByHue(int y, int height)
    {
        // Hue falls from 1.0 on row 0 to 1/256 on row 255; row 128 gives 0.5.
        return new ColorHsb(1.0 - y / (double)height, 1.0, 1.0);
    }

    private Color GetColorBySaturation(int y, int height)
    {
        // Only saturation varies down the strip; hue and brightness come from the current color.
        return new ColorHsb(hsb.H, 1.0 - y / (double)height, hsb.B);
    }

    private Color GetColorByBrightness(int y, int height)
    {
        return new ColorHsb(hsb.H, hsb.S, 1.0 - y / (double)height);
    }

    private unsafe void ColorTheMapByRgb(Rectangle rect, BitmapData mapData, GetByteByColor getRed,
        GetByteByColor getGreen, GetByteByColor getBlue)
    {
        byte* pt0 = (byte*)mapData.Scan0;

        Parallel.For(rect.Top, rect.Bottom, y =>
        {
            // i is the row's index inside the locked bitmap, counted from the rect top.
            int i = y - rect.Top;

            byte red = getRed(y, kMapHeight);
            byte green = getGreen(y, kMapHeight);
            byte blue = getBlue(y, kMapHeight);

            for (int x = rect.Left; x < rect.Right; x++)
            {
                byte* pt = pt0 + mapData.Stride * i + 3 * (x - rect.Left);
                pt[2] = red;
                pt[1] = green;
                pt[0] = blue;
            }
        });
    }

    /// <summary>
    /// The three constant getters ignore their arguments, which exist only to match GetByteByColor.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private byte GetByteRed(int y, int height)
    {
        return rgb.R;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private byte GetByteGreen(int y, int height)
    {
        return rgb.G;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private byte GetByteBlue(int y, int height)
    {
        return rgb.B;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private byte GetByteColorY(int y, int height)
    {
        // Maps row 0 to 255 and falls toward 0 at the bottom. For row 128, 255 * 128 / 256 =
        // 127.5, which Math.Round sends to the even 128, giving 127.
        return (byte)(kByteColorMax - (int)Math.Round(kDoubleColorMax * y / height));
    }

    private void ResetSlider()
    {
        int position;

        switch (colorAxis)
        {
            case ColorAxis.EditableX:
                // Inverse of the strip mapping: H = 0.5 gives 256 - 128 = 128. A value of 0 gives
                // 256, which DrawArrows clamps to 255.
                position = kMapHeight - (int)Math.Round(kMapHeight * hsb.H);
                break;
            case ColorAxis.EditableY:
                position = kMapHeight - (int)Math.Round(kMapHeight * hsb.S);
                break;
            case ColorAxis.EditableZ:
                position = kMapHeight - (int)Math.Round(kMapHeight * hsb.B);
                break;
            case ColorAxis.EditableR:
                // R = 255 gives 256 - 256 = 0, the top row; R = 0 gives 256, which is clamped to
                // 255.
                position = kMapHeight - (int)Math.Round(kMapHeight * rgb.R / kDoubleColorMax);
                break;
            case ColorAxis.EditableG:
                position = kMapHeight - (int)Math.Round(kMapHeight * rgb.G / kDoubleColorMax);
                break;
            case ColorAxis.EditableB:
                position = kMapHeight - (int)Math.Round(kMapHeight * rgb.B / kDoubleColorMax);
                break;
            default:
                throw new ArgumentException(kUnrecognizedColorAxis);
        }

        // The draw is forced because markerStartY already equals the position, and an unforced
        // DrawArrows would skip drawing.
        markerStartY = position;
        DrawArrows(markerStartY, true);
    }

    private void SetCurrentColor()
    {
        switch (colorAxis)
        {
            case ColorAxis.EditableX:
                // The HSB axes map rows over 255 steps: row 0 gives 1.0 and row 255 gives 0.0. rgb
                // is then rebuilt from the changed hsb.
                hsb.H = 1.0 - markerStartY / kDoubleColorMax;
                rgb = hsb;
                break;
            case ColorAxis.EditableY:
                hsb.S = 1.0 - markerStartY / kDoubleColorMax;
                rgb = hsb;
                break;
            case ColorAxis.EditableZ:
                hsb.B = 1.0 - markerStartY / kDoubleColorMax;
                rgb = hsb;
                break;
            case ColorAxis.EditableR:
                // Row 0 gives red 255 and row 255 gives 0. FromArgb with three values sets alpha
                // to 255, and hsb is rebuilt from the new rgb.
                rgb = Color.FromArgb(kByteColorMax - markerStartY, rgb.G, rgb.B);
                hsb = rgb;
                break;
            case ColorAxis.EditableG:
                rgb = Color.FromArgb(rgb.R, kByteColorMax - markerStartY, rgb.B);
                hsb = rgb;
                break;
            case ColorAxis.EditableB:
                rgb = Color.FromArgb(rgb.R, rgb.G, kByteColorMax - markerStartY);
                hsb = rgb;
                break;
            default:
                throw new ArgumentException(kUnrecognizedColorAxis);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        if (disposing)
        {
            // Removing the handler stops the options object from holding this control after
            // disposal.
            FlatOptions.Options.Changed -= FlatCake_Changed;
        }

        base.Dispose(disposing);
    }
}
