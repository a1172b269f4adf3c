/*
 * A grid of colour swatches, Columns wide, that sizes itself to its colours. The swatch under the
 * pointer is framed in the theme border colour, and a click on a swatch raises ColorSelected with
 * its entry. The background follows the day/night mode of FlatOptions.
 */
using FlatCake.Colors;

namespace FlatCake.Controls;

/// <summary>
/// Colour palette.
/// </summary>
public class ColorPalette : Control
{
    #region Fields
    /// <summary>
    /// Each swatch occupies an 18-pixel square with a 4-pixel gap, so the grid pitch is 22 pixels;
    /// layout, hit testing and painting all derive from these two values.
    /// </summary>
    private const int kSwatchSize = 18;
    private const int kSpacing = 4;

    private readonly List<ColorPaletteEntry> _entries = [];
    private int _columns = 8;
    /// <summary>
    /// Index of the swatch under the pointer, or -1 when the pointer is over no swatch.
    /// </summary>
    private int _hoverIndex = -1;
    #endregion

    //-------------------------------------//

    #region Constructor
    public ColorPalette()
    {
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
            ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        Size = GetPreferredSize(Size.Empty);
        // The handler is removed again in Dispose, so the options object no longer holds a
        // reference to this control.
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
    /// Occurs when a colour is clicked.
    /// </summary>
    public event EventHandler<ColorPaletteEntry>? ColorSelected;

    /// <summary>
    /// Gets or sets the number of swatches in a row.
    /// </summary>
    public int Columns
    {
        get => _columns;
        set
        {
            // Clamping to at least 1 keeps the divisions by _columns in GetPreferredSize and
            // GetSwatchBounds from dividing by zero.
            _columns = Math.Max(1, value);
            Size = GetPreferredSize(Size.Empty);
            Invalidate();
        }
    }
    #endregion

    //-------------------------------------//

    #region Methods
    /// <summary>
    /// Adds a swatch.
    /// </summary>
    public void AddColor(Color color, string name)
    {
        _entries.Add(new ColorPaletteEntry(color, name));
        Size = GetPreferredSize(Size.Empty);
        Invalidate();
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
        // With 10 entries and 8 columns the grid is 8 wide and (10+7)/8 = 2 rows, giving 180 x 48;
        // with 3 entries it is 3 wide, giving 70 x 26; with none, a single empty cell of 26 x 26.
        int columns = Math.Max(1, Math.Min(_columns, _entries.Count));
        int rows = Math.Max(1, (_entries.Count + _columns - 1) / _columns);
        return new Size(kSpacing + columns * (kSwatchSize + kSpacing), kSpacing + rows * (kSwatchSize + kSpacing));
    }

    /// <summary>
    /// Row-major placement: with 8 columns, index 9 lands in column 1, row 1, at (26, 26).
    /// </summary>
    private Rectangle GetSwatchBounds(int index) => new(
        kSpacing + index % _columns * (kSwatchSize + kSpacing),
        kSpacing + index / _columns * (kSwatchSize + kSpacing),
        kSwatchSize, kSwatchSize);

    /// <summary>
    /// Points in the gaps between swatches or past the last entry return -1.
    /// </summary>
    private int GetIndexAt(Point point)
    {
        for (int i = 0; i < _entries.Count; i++)
        {
            if (GetSwatchBounds(i).Contains(point))
            {
                return i;
            }
        }
        return -1;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        var mode = FlatOptions.Options.Mode;
        e.Graphics.Clear(FlatPaint.FormColor.BackColor(mode));
        using var framePen = new Pen(FlatPaint.FormColor.ForeColor(mode));
        using var hoverPen = new Pen(FlatOptions.Options.BorderColor, 2);
        for (int i = 0; i < _entries.Count; i++)
        {
            var bounds = GetSwatchBounds(i);
            using (var brush = new SolidBrush(_entries[i].Color))
            {
                e.Graphics.FillRectangle(brush, bounds);
            }
            e.Graphics.DrawRectangle(framePen, bounds);
            if (i == _hoverIndex)
            {
                // Inflating by 2 puts the thicker hover frame outside the 1-pixel swatch frame but
                // still inside the 4-pixel gap.
                bounds.Inflate(2, 2);
                e.Graphics.DrawRectangle(hoverPen, bounds);
            }
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        int index = GetIndexAt(e.Location);
        // Repainting only when the hovered index changes avoids an Invalidate on every mouse move.
        if (index != _hoverIndex)
        {
            _hoverIndex = index;
            Invalidate();
        }
        base.OnMouseMove(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        _hoverIndex = -1;
        Invalidate();
        base.OnMouseLeave(e);
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        int index = GetIndexAt(e.Location);
        // Clicks on gaps or empty cells raise no event.
        if (index >= 0)
        {
            ColorSelected?.Invoke(this, _entries[index]);
        }
        base.OnMouseClick(e);
    }
    #endregion
}
