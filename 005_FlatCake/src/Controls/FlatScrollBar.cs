/*
 * A flat scroll bar, vertical or horizontal, painted in the scroll bar colours of the theme. Its
 * value runs from Minimum to Maximum - LargeChange + 1, as a WinForms ScrollBar's does; the thumb
 * is as long as LargeChange is of the whole range. Dragging the thumb, or clicking the track
 * before or after it, changes the value and raises Scroll.
 */
using FlatCake.Colors;

namespace FlatCake.Controls;

/// <summary>
/// Flat scroll bar.
/// </summary>
public sealed class FlatScrollBar : Control
{
    #region Fields
    private const int kThickness = 10;
    /// <summary>
    /// Track breadth: the width of a vertical bar or the height of a horizontal one, as the
    /// constructor sizes it.
    /// </summary>
    private const int kMinimumThumbLength = 16;

    private readonly ScrollOrientation _orientation;
    private int _minimum;
    private int _maximum = 100;
    private int _smallChange = 1;
    private int _largeChange = 10;
    private int _value;
    private bool _isHovered;
    /// <summary>
    /// -1 means no drag is under way. Otherwise it holds the distance from the thumb's start to the
    /// point pressed, so the thumb keeps that point under the cursor while dragging. OnPaint also
    /// reads it to pick the Pressed state.
    /// </summary>
    private int _dragOffset = -1;
    #endregion

    //-------------------------------------//

    #region Constructor
    public FlatScrollBar(ScrollOrientation orientation)
    {
        _orientation = orientation;
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
            ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        Size = IsVertical ? new Size(kThickness, 100) : new Size(100, kThickness);
        // The handler is on a shared options object, so Dispose must remove it or the options keep
        // this control alive and keep repainting it.
        FlatOptions.Options.Changed += FlatCake_Changed;
    }

    private void FlatCake_Changed(object? sender, EventArgs e) => Invalidate();

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            FlatOptions.Options.Changed -= FlatCake_Changed;
        }
        base.Dispose(disposing);
    }
    #endregion

    //-------------------------------------//

    #region Properties and Events
    /// <summary>
    /// Occurs when the user moves the thumb.
    /// </summary>
    public event ScrollEventHandler? Scroll;

    public int Minimum
    {
        get => _minimum;
        // Assigning Value again re-clamps the current value into the new range. The extra
        // Invalidate covers the thumb size changing even when the value stays the same.
        set { _minimum = value; Value = _value; Invalidate(); }
    }

    public int Maximum
    {
        get => _maximum;
        set { _maximum = value; Value = _value; Invalidate(); }
    }

    public int SmallChange
    {
        get => _smallChange;
        set => _smallChange = value;
    }

    public int LargeChange
    {
        get => _largeChange;
        set { _largeChange = value; Value = _value; Invalidate(); }
    }

    public int Value
    {
        get => _value;
        set
        {
            // Example: with Minimum 0, Maximum 100 and LargeChange 10, MaximumValue is 91, so 95
            // becomes 91 and -5 becomes 0. Setting Value directly raises no Scroll event.
            int value1 = Math.Max(_minimum, Math.Min(value, MaximumValue));
            if (value1 != _value)
            {
                _value = value1;
                Invalidate();
            }
        }
    }

    /// <summary>
    /// Gets or sets whether the track is painted in the bar colour rather than the window colour.
    /// </summary>
    public bool UseBarColor { get; set; }

    private bool IsVertical => _orientation == ScrollOrientation.VerticalScroll;

    /// <summary>
    /// A LargeChange below 1 counts as 1. The outer Max keeps the top value at or above Minimum
    /// when LargeChange exceeds the range.
    /// </summary>
    private int MaximumValue => Math.Max(_minimum, _maximum - Math.Max(_largeChange, 1) + 1);

    private int TrackLength => IsVertical ? Height : Width;
    #endregion

    //-------------------------------------//

    #region Methods
    private Rectangle GetThumbBounds()
    {
        int range = Math.Max(1, _maximum - _minimum + 1);
        // Example: track 200 and range 101 with LargeChange 10 give 2000/101 = 19. A 100-pixel
        // track would give 9, which is raised to 16.
        int length = Math.Min(TrackLength, Math.Max(kMinimumThumbLength, TrackLength * _largeChange / range));
        int span = MaximumValue - _minimum;
        // Example: track 200, thumb 19, value 45 and span 91 give 181 * 45 / 91 = 89. A span of 0
        // pins the thumb at the start.
        int position = span == 0 ? 0 : (TrackLength - length) * (_value - _minimum) / span;
        return IsVertical ? new Rectangle(0, position, Width, length) : new Rectangle(position, 0, length, Height);
    }

    private void ScrollTo(int value, ScrollEventType type)
    {
        // The old value is taken before clamping so the event reports both values. Scroll is still
        // raised when clamping leaves the value unchanged, as when paging at either end.
        int oldValue = _value;
        Value = value;
        Scroll?.Invoke(this, new ScrollEventArgs(type, oldValue, _value, _orientation));
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // Disabled wins over Pressed, and Pressed wins over Hover.
        var state = !Enabled ? PaintState.Disabled
            : _dragOffset >= 0 ? PaintState.Pressed
            : _isHovered ? PaintState.Hover : PaintState.Normal;
        var colors = FlatScrollBarColor.GetColors(state);
        e.Graphics.Clear(UseBarColor ? colors.BarColor : FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode));
        using var brush = new SolidBrush(colors.ThumbColor);
        e.Graphics.FillRectangle(brush, GetThumbBounds());
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Button != MouseButtons.Left)
        {
            return;
        }
        var thumb = GetThumbBounds();
        int at = IsVertical ? e.Y : e.X;
        int thumbStart = IsVertical ? thumb.Top : thumb.Left;
        // Pressing the thumb only starts a drag. The value changes on the following mouse moves.
        if (thumb.Contains(e.Location))
        {
            _dragOffset = at - thumbStart;
            Invalidate();
        }
        else if (at < thumbStart)
        {
            ScrollTo(_value - _largeChange, ScrollEventType.LargeDecrement);
        }
        else
        {
            ScrollTo(_value + _largeChange, ScrollEventType.LargeIncrement);
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (_dragOffset < 0)
        {
            return;
        }
        var thumb = GetThumbBounds();
        // Inverts the GetThumbBounds mapping. Example: free 181, span 91 and position 89 give 89 *
        // 91 / 181 = 44. Positions past either end are clamped by Value.
        int free = TrackLength - (IsVertical ? thumb.Height : thumb.Width);
        int position = (IsVertical ? e.Y : e.X) - _dragOffset;
        int span = MaximumValue - _minimum;
        ScrollTo(free <= 0 ? _minimum : _minimum + position * span / free, ScrollEventType.ThumbTrack);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (_dragOffset >= 0)
        {
            _dragOffset = -1;
            // The drag flag is cleared first so the repaint no longer shows Pressed. EndScroll
            // then reports the final value without moving it.
            ScrollTo(_value, ScrollEventType.EndScroll);
        }
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        // Hover only changes the paint state. Pressed takes priority while a drag is under way.
        _isHovered = true;
        Invalidate();
        base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        _isHovered = false;
        Invalidate();
        base.OnMouseLeave(e);
    }
    #endregion
}
