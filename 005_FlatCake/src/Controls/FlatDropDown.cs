/*
 * Owner-draws a ComboBox locked to drop-down-list mode, painting both the closed box and each list
 * row through one routine, DrawAnItem. OnPaint draws the closed box with the selected item, a
 * palette chosen from the enabled, hover and focus state, a single or double border and a chevron.
 * List rows come through OnDrawItem, with the selected row's colors inverted. Items implementing
 * IImage get an image column when both MaximumImageSize dimensions are set. Row height is
 * recomputed from measured text on every layout and resize, and the font follows the shared
 * FlatOptions, whose Changed event is unsubscribed in Dispose.
 */
using FlatCake.Colors;
using FlatCake.Drawing;
using FlatCake.Interfaces;
using System.ComponentModel;
using System.Windows.Forms;

namespace FlatCake.Controls;

/// <summary>
/// Flat themed drop down box to select items from.
/// Note: Supports display of an image on each item.
/// </summary>
/// <seealso cref="System.Windows.Forms.ComboBox" />
[Designer(typeof(Design.FlatDropDownDesigner))]
[ToolboxBitmap(typeof(ComboBox))]
public sealed class FlatDropDown : ComboBox
{
    #region Properties

    /// <summary>
    /// Gets the style of the drop down for this item.
    /// This is a design time property only. It is overridden and forced to be a SimpleCombo drop down.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ComboBoxStyle DropDownStyle { get; set; }

    /// <summary>
    /// Gets or sets the height of each item in the drop down list.
    /// </summary>
    /// <returns>The height, in pixels, of each item in the list.</returns>
    [Category("Layout"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public new int ItemHeight
    {
        get => _itemHeight;
        // Stores the height and pushes it through UpdateItemHeight, which may add image spacing
        // before it reaches the base control; the next layout or resize replaces it with the
        // measured text height.
        set
        {
            _itemHeight = value;
            UpdateItemHeight(_itemHeight);
        }
    }

    /// <summary>
    /// The maximum size of the image associated with the item.
    /// </summary>
    [Category("Layout"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Size MaximumImageSize
    {
        get => _maximumImageSize;
        // Changing the limit changes _imageSize and therefore the row height, so the height is
        // recomputed with the current _itemHeight.
        set
        {
            _maximumImageSize = value;
            UpdateItemHeight(_itemHeight);
        }
    }

    /// <summary>
    /// Set by mouse enter and by holding Space, cleared on mouse leave, key up and focus loss; it
    /// selects the Hover palette.
    /// </summary>
    private bool _isHovered;

    /// <summary>
    /// The control has focus.
    /// </summary>
    private bool _isFocused;

    /// <summary>
    /// Bounding size for item images, derived in UpdateImageSize from the control width, the row
    /// height and MaximumImageSize.
    /// </summary>
    private ImageSize _imageSize;
    private int _itemHeight;
    /// <summary>
    /// Added both above and below the text height when rows carry images.
    /// </summary>
    private const int kImageVerticalSpacing = 3;

    /// <summary>
    /// Empty by default, which yields a zero image size and turns off the image column.
    /// </summary>
    private Size _maximumImageSize = Size.Empty;

    #endregion Properties

    #region Constructor

    public FlatDropDown()
    {
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        // Forces drop-down-list mode on the base control, independent of the hiding DropDownStyle
        // property.
        base.DropDownStyle = ComboBoxStyle.DropDownList;
        // OwnerDrawFixed routes every list row through OnDrawItem at base.ItemHeight.
        DrawMode = DrawMode.OwnerDrawFixed;
        FlatStyle = FlatStyle.Flat;

        FlatOptions.Options.Changed += FlatCake_Changed;
        UpdateColorsAndFonts();
    }

    #endregion Constructor

    #region Methods

    private void FlatCake_Changed(object? sender, EventArgs e)
    {
        UpdateColorsAndFonts();
    }

    private void UpdateColorsAndFonts()
    {
        FlatOptions.Options.SetTextFont(this);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            FlatOptions.Options.Changed -= FlatCake_Changed;

        base.Dispose(disposing);
    }

    private void UpdateImageSize()
    {
        // Each dimension is capped by MaximumImageSize: width 100, _itemHeight 20 and a 16x16
        // limit give 16x16, while an empty limit gives 0x0.
        _imageSize = new ImageSize(Math.Min(Size.Width, _maximumImageSize.Width), Math.Min(_itemHeight, _maximumImageSize.Height));
    }

    private void UpdateItemHeight(int height)
    {
        _itemHeight = height;
        UpdateImageSize();
        // With a nonzero image height the row gets kImageVerticalSpacing on both sides, so 20
        // becomes 26; otherwise it stays 20.
        var imageHeight = _imageSize.Height > 0 ? _itemHeight + kImageVerticalSpacing * 2 : _itemHeight;
        // Assigns and repaints only on a real change, because this runs on every layout and
        // resize.
        if (imageHeight != base.ItemHeight)
        {
            base.ItemHeight = imageHeight;
            Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // The palette follows GetPaintState, but DrawAnItem always uses the Normal palette for the
        // item itself.
        var colors = FlatTextBoxColor.GetColors(GetPaintState());

        e.Graphics.Clear(colors.BackColor);

        // The selected item fills the whole client area without inversion; the border and arrow
        // are drawn afterwards so they sit on top.
        DrawAnItem(SelectedItem, e.Graphics, ClientRectangle, false);

        if (_isFocused)
        {
            using var pen = new Pen(colors.BorderColor);
            var rect = new Rectangle(0, 0, Width - 1, Height - 1);
            e.Graphics.DrawRectangle(pen, rect);
            // A second, inner rectangle makes the focused border two pixels thick.
            rect = new Rectangle(1, 1, Width - 3, Height - 3);
            e.Graphics.DrawRectangle(pen, rect);
        }
        else
        {
            using var pen = new Pen(colors.BorderColor);
            var rect = new Rectangle(0, 0, Width - 1, Height - 1);
            e.Graphics.DrawRectangle(pen, rect);
        }
        using var arrowPen = new Pen(colors.ForeColor, 2);
        // The chevron has three points, two pixels above and below the vertical centre; with
        // Height 24 they are (Width-5,10), (Width-9,14) and (Width-13,10).
        e.Graphics.DrawLines(arrowPen,
        [
            new(Width - 5, (Height / 2) - 2),
            new(Width - 9, (Height / 2) + 2),
            new(Width - 13, (Height / 2) - 2)
        ]);
    }

    private PaintState GetPaintState()
    {
        // The checks run in priority order: Disabled wins over Hover, and Hover wins over Focused.
        if (!Enabled)
            return PaintState.Disabled;

        if (_isHovered)
            return PaintState.Hover;

        if (_isFocused)
            return PaintState.Focused;

        return PaintState.Normal;
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        // Index is -1 when there is no row to draw; such rows, like null items, fall back to the
        // base drawing.
        if (e.Index >= 0)
        {
            var item = Items[e.Index];
            if (item is not null)
            {
                // Focused or selected rows are drawn inverted.
                DrawAnItem(item, e.Graphics, e.Bounds, e.State.HasFlag(DrawItemState.Focus) || e.State.HasFlag(DrawItemState.Selected));
                return;
            }
        }
        base.OnDrawItem(e);
    }

    private void DrawAnItem(object? item, Graphics g, Rectangle bounds, bool inverse)
    {
        // Always the Normal palette; inverse only swaps the background and text colors.
        var colors = FlatTextBoxColor.GetColors(PaintState.Normal);

        var screenColor = inverse ? colors.BorderLessForeColor : colors.BackColor;
        var textColor = inverse ? colors.BackColor : colors.BorderLessForeColor;

        using (var screenSolidBrush = new SolidBrush(screenColor))
        {
            g.FillRectangle(screenSolidBrush, bounds);
        }

        var textBounds = bounds;

        const int kSeperator = 8;

        if (item is IImage itemWithImage && itemWithImage.Image is not null)
        {
            // The image column exists only when both maximum dimensions are positive and the item
            // has an image; otherwise the text uses the full bounds.
            if (MaximumImageSize.Width > 0)
            {
                if (MaximumImageSize.Height > 0)
                {
                    // Text starts after the maximum image width plus an 8-pixel gap: with a
                    // 16-pixel limit and bounds at X 0 with width 120, the text gets X 24 and
                    // width 96.
                    textBounds = new Rectangle(bounds.X + MaximumImageSize.Width + kSeperator, bounds.Y, bounds.Width - (MaximumImageSize.Width + kSeperator), bounds.Height);

                    var target = _imageSize.ResizeShrinkOnly(itemWithImage.Image.Size.Width, itemWithImage.Image.Size.Height);

                    using (var imageSolidBrush = new SolidBrush(Color.Silver))
                    {
                        // The silver backing runs from X+1 to five pixels short of the text start,
                        // which is 19 pixels wide in the 16-pixel example.
                        g.FillRectangle(imageSolidBrush, bounds.X + 1, bounds.Y + 1, textBounds.X - 5, bounds.Height - 2);
                    }

                    // Centres the image within the maximum width plus half the gap: a 16-wide
                    // target gives (16+4)/2-8 = 2, and the vertical offset centres it in the row.
                    var offsetX = (_maximumImageSize.Width + kSeperator / 2) / 2 - (target.Width / 2);
                    var offsetY = bounds.Height / 2 - (target.Height / 2);

                    g.DrawImage(itemWithImage.Image, bounds.X + offsetX, bounds.Y + offsetY, target.Width, target.Height);
                }
            }
        }

        if (item is not null)
            TextRenderer.DrawText(g, item.ToString(), Font, textBounds, textColor, screenColor, TextFormatFlags.VerticalCenter);
    }

    /// <summary>
    /// Scans the display text from GetItemText in order, and the first match becomes the selection
    /// as a side effect; if nothing matches it returns null and leaves the selection unchanged.
    /// </summary>
    public object? FindItem(string target, bool caseSensitive)
    {
        for (var index = 0; index < Items.Count; index++)
        {
            var itemText = GetItemText(Items[index]);
            if (itemText is not null && (caseSensitive ? itemText.Equals(target) : itemText.Equals(target, StringComparison.OrdinalIgnoreCase)))
            {
                SelectedIndex = index;
                return Items[index];
            }
        }
        return null;
    }

    protected override void OnEnter(EventArgs e)
    {
        // OnEnter and OnGotFocus both set the focus flag, and both leave handlers clear it
        // together with hover.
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

    protected override void OnLeave(EventArgs e)
    {
        _isFocused = false;
        _isHovered = false;
        Invalidate();

        base.OnLeave(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        _isFocused = false;
        _isHovered = false;
        Invalidate();

        base.OnLostFocus(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Holding Space shows the Hover palette, and any key release clears it in OnKeyUp.
        if (e.KeyCode == Keys.Space)
        {
            _isHovered = true;
            Invalidate();
        }

        base.OnKeyDown(e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        _isHovered = false;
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
        // Mouse presses only repaint and change no state.
        if (e.Button == MouseButtons.Left)
            Invalidate();

        base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        Invalidate();

        base.OnMouseUp(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        _isHovered = false;
        Invalidate();

        base.OnMouseLeave(e);
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        // Row height is reset from measured text on every layout, replacing any ItemHeight set
        // earlier.
        UpdateItemHeight(GetPreferredSize(Size.Empty).Height);

        base.OnLayout(levent);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        UpdateItemHeight(GetPreferredSize(Size.Empty).Height);

        base.OnSizeChanged(e);
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
        base.GetPreferredSize(proposedSize);

        Size size;
        using (var graphics = CreateGraphics())
        {
            // Measures a placeholder when Text is empty, so an empty box still gets a one-line
            // height; the unbounded size keeps the text from wrapping.
            var text = Text.Length > 0 ? Text : "MeasureText";
            proposedSize = new Size(int.MaxValue, int.MaxValue);
            size = TextRenderer.MeasureText(graphics, text, Font, proposedSize, TextFormatFlags.LeftAndRightPadding | TextFormatFlags.VerticalCenter);
            // Four pixels of headroom are added to the measured height.
            size.Height += 4;
        }

        return size;
    }

    #endregion Methods
}
