/*
 * Wraps an owner-drawn ListBox inside a user control and paints each item itself, adding optional
 * check glyphs, hover highlighting and a one-pixel theme border. Data, selection and formatting
 * properties forward straight to the inner list box. Its mouse, key and selection events are
 * re-raised with this control as sender. Theme colours and fonts are read at construction and
 * again whenever the shared options report a change, which also recomputes the item height and the
 * check glyph's box. A check toggle comes either from a mouse-down in the check column followed by
 * a click on the same item, or from the space key on the selected item.
 */
using System.ComponentModel;
using FlatCake.Drawing;
using FlatCake.Colors;
using FlatCake.Binding;

namespace FlatCake.Controls;

public class FlatListBox : UserControl
{
    /// <summary>
    /// One shared fallback item per thread, returned by GetBoundItem for list entries that do not
    /// implement IBoundListItem. Its Text is overwritten on every such lookup, so a returned
    /// reference only holds its text until the next call.
    /// </summary>
    [ThreadStatic]
    private static BoundListItem otherItem;
    /// <summary>
    /// Left margin of the check glyph in pixels; the text column starts after the glyph plus this
    /// margin on both sides.
    /// </summary>
    private const int kCheckBoxHorizontalOffset = 4;
    private FlatLabelBorderStyle _borderStyle;
    private bool _showCheckBoxes;
    private Rectangle _checkBoxRectangle;
    /// <summary>
    /// Index of the item whose check column received the last mouse-down, or -1 when the press was
    /// elsewhere.
    /// </summary>
    private int _checkBoxItem;
    /// <summary>
    /// Index of the item currently drawn with hover colours; set to -1 when the pointer leaves the
    /// list.
    /// </summary>
    private int _itemUnderMouse = -1;
    private System.ComponentModel.IContainer? components;
    private ListBox listBox = null!;

    /// <summary>
    /// Runs once, on whichever thread first touches the type, so it is that thread's otherItem slot
    /// that receives this instance.
    /// </summary>
    static FlatListBox()
    {
        otherItem = new BoundListItem();
    }

    public FlatListBox()
    {
        _borderStyle = FlatLabelBorderStyle.Single;
        _checkBoxRectangle = Rectangle.Empty;
        InitializeComponent();
        // The shared options object outlives this control, which is why Dispose removes this
        // handler again.
        FlatOptions.Options.Changed += this.FlatCake_Changed;
        UpdateColorsAndFonts();
    }

    private void FlatCake_Changed(object sender, EventArgs e)
    {
        UpdateColorsAndFonts();
    }

    /// <summary>
    /// Font and item height are set first because the check box rectangle below is centred on the
    /// new ItemHeight. Example: a font height of 15 gives Math.Max(16, 15) + 2 = 18, and a font
    /// height of 20 gives 22. The 16-pixel floor always leaves room for the 16-pixel check glyph.
    /// </summary>
    private void UpdateColorsAndFonts()
    {
        FlatOptions.Options.SetTextFont(listBox);
        listBox.ItemHeight = Math.Max(16, listBox.Font.Height) + 2;
        var colors = FlatCheckBoxColor.GetColors(PaintState.Normal);
        // ForeColor and BackColor both forward to the inner list box, so each pair of assignments
        // lands on the same list box property.
        this.ForeColor = colors.ForeColor;
        this.listBox.ForeColor = this.ForeColor;
        this.BackColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);
        this.listBox.BackColor = this.BackColor;
        // The focus and disabled colours reuse the text colour of the check box palette for those
        // states; only ListBox_DrawItem reads them.
        colors = FlatCheckBoxColor.GetColors(PaintState.Focused);
        this.FocusColor = colors.ForeColor;
        colors = FlatCheckBoxColor.GetColors(PaintState.Disabled);
        this.DisabledColor = colors.ForeColor;
        // The rectangle is refreshed only while check boxes are shown, and the CheckBoxes setter
        // calls this method so that it is current when they are turned on.
        if (CheckBoxes)
        {
            this._checkBoxRectangle = this.GetCheckBoxRectangle(16);
        }
    }

    /// <summary>
    /// Builds a square of side height, centred vertically within one item row, in item-relative
    /// coordinates. Example: with ItemHeight 18 and height 16, offset is 8, so the square is (4, 1,
    /// 16, 16). ListBox_DrawItem adds each item's top edge to Y.
    /// </summary>
    private Rectangle GetCheckBoxRectangle(int height)
    {
        int offset = height / 2;
        return new Rectangle(kCheckBoxHorizontalOffset, listBox.ItemHeight / 2 - offset, height, height);
    }

    [Category("Behavior")]
    public event MeasureItemEventHandler? MeasureItem;

    [Category("Behavior")]
    public event EventHandler? SelectedIndexChanged;

    [Category("Property Changed")]
    public event EventHandler<FlatListBoxCheckChangedEventArgs>? ItemCheckedChanged;

    [Category("Property Changed")]
    public event EventHandler? SelectedValueChanged;

    [Category("Property Changed")]
    public event EventHandler? DisplayMemberChanged;

    /// <summary>
    /// Reads and writes the inner list box instead of the control itself, so the visible list
    /// always carries this colour.
    /// </summary>
    [Category("Appearance")]
    public override Color BackColor
    {
        get { return listBox.BackColor; }
        set { listBox.BackColor = value; }
    }

    [DefaultValue(FlatLabelBorderStyle.Single)]
    [Category("Appearance")]
    public FlatLabelBorderStyle BorderStyle
    {
        get { return _borderStyle; }
        set
        {
            if (_borderStyle != value)
            {
                _borderStyle = value;
                Invalidate();
            }
        }
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public bool CheckBoxes
    {
        get { return _showCheckBoxes; }
        set
        {
            if (_showCheckBoxes != value)
            {
                _showCheckBoxes = value;
                // The check box rectangle is recomputed before the repaint because
                // ListBox_DrawItem lays out the text around it.
                UpdateColorsAndFonts();
                listBox.Invalidate();
            }
        }
    }

    [Category("Data")]
    [DefaultValue("")]
    public string DisplayMember
    {
        get { return listBox.DisplayMember; }
        set { listBox.DisplayMember = value; }
    }

    [Category("Data")]
    [DefaultValue(null)]
    public object? DataSource
    {
        get { return listBox.DataSource; }
        set { listBox.DataSource = value; }
    }

    [Browsable(false)]
    public Color DisabledColor { get; private set; }

    [Browsable(false)]
    public Color FocusColor { get; private set; }

    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public override Color ForeColor
    {
        get { return listBox.ForeColor; }
        set { listBox.ForeColor = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IFormatProvider FormatInfo
    {
        get { return listBox.FormatInfo; }
        set { listBox.FormatInfo = value; }
    }

    [Category("Misc")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string FormatString
    {
        get { return listBox.FormatString; }
        set { listBox.FormatString = value; }
    }

    [Category("Misc")]
    [DefaultValue(false)]
    public bool FormattingEnabled
    {
        get { return listBox.FormattingEnabled; }
        set { listBox.FormattingEnabled = value; }
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public bool IntegralHeight
    {
        get { return listBox.IntegralHeight; }
        set { listBox.IntegralHeight = value; }
    }

    /// <summary>
    /// Returns the inner list box's live collection, so adding or removing entries here changes
    /// what is drawn.
    /// </summary>
    [Category("Data")]
    public ListBox.ObjectCollection Items
    {
        get { return listBox.Items; }
    }

    [Category("Behavior")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public SelectionMode SelectionMode
    {
        get { return listBox.SelectionMode; }
        set { listBox.SelectionMode = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int SelectedIndex
    {
        get { return listBox.SelectedIndex; }
        set { listBox.SelectedIndex = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object? SelectedItem
    {
        get { return listBox.SelectedItem; }
        set { listBox.SelectedItem = value; }
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public bool Sorted
    {
        get { return listBox.Sorted; }
        set { listBox.Sorted = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int TopIndex
    {
        get { return listBox.TopIndex; }
        set { listBox.TopIndex = value; }
    }

    [Category("Data")]
    [DefaultValue(false)]
    public string ValueMember
    {
        get { return listBox.ValueMember; }
        set { listBox.ValueMember = value; }
    }

    [Browsable(false)]
    public ListBox.SelectedObjectCollection SelectedItems { get { return listBox.SelectedItems; } }

    /// <summary>
    /// The inner list box is docked inside a one-pixel padding, so this rectangle falls in the ring
    /// left uncovered around it. Width - 1 and Height - 1 keep the right and bottom lines inside
    /// the client area, because DrawRectangle draws one pixel past the given size.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        if (BorderStyle != FlatLabelBorderStyle.None)
        {
            using var p1 = new Pen(FlatOptions.Options.BorderColor);
            var rect = new Rectangle(0, 0, Width - 1, Height - 1);
            e.Graphics.DrawRectangle(p1, rect);
        }
        base.OnPaint(e);
    }

    /// <summary>
    /// Paints one item in layers: background, the optional check column and glyph, the text, then
    /// an outline. Later colour rules override earlier ones. Selection or focus picks the outline
    /// colour: FocusColor while the control holds focus, otherwise the text colour. Hover then
    /// swaps the text and background colours, and a disabled control switches the text and glyph to
    /// DisabledColor. Unselected items get an outline in BackColor.
    /// </summary>
    private void ListBox_DrawItem(object? sender, DrawItemEventArgs e)
    {
        // DrawItem can be raised with index -1, for example when the list is empty, and in that
        // case nothing is painted.
        if (e.Index >= 0)
        {
            Color fore = this.ForeColor;
            Color back = this.ForeColor;
            Color backImage = this.BackColor;
            Color border = this.BackColor;
            bool selected = e.State.HasFlag(DrawItemState.Selected) || e.State.HasFlag(DrawItemState.Focus);
            if (selected)
            {
                if (this.ContainsFocus)
                {
                    fore = this.FocusColor;
                    border = this.FocusColor;
                }
                else
                {
                    border = fore;
                }
            }
            if (base.Enabled && e.Index == _itemUnderMouse)
            {
                fore = this.BackColor;
                backImage = this.ForeColor;
            }
            if (!base.Enabled)
            {
                fore = this.DisabledColor;
                back = this.DisabledColor;
            }
            //Draw the background of the ListBox control for each item.
            using (var b = new SolidBrush(backImage))
            {
                e.Graphics.FillRectangle(b, new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height));
            }
            Rectangle textRect;
            var boundItem = this.GetBoundItem(e.Index);
            // The check column is filled with the plain background so that the hover colour only
            // starts at the text. Example: a 16-pixel glyph gives offsetCheckBox = 16 + 4 * 2 =
            // 24, so the text starts at x 24.
            if (this.CheckBoxes)
            {
                var rect = new Rectangle(this._checkBoxRectangle.Left, e.Bounds.Top + this._checkBoxRectangle.Top, this._checkBoxRectangle.Width, this._checkBoxRectangle.Height);
                int offsetCheckBox = rect.Width + kCheckBoxHorizontalOffset * 2;
                using (var b = new SolidBrush(this.BackColor))
                {
                    e.Graphics.FillRectangle(b, new Rectangle(e.Bounds.Left, e.Bounds.Top, offsetCheckBox, e.Bounds.Height));
                }
                using (var f = FlatIcon.GetFont(this._checkBoxRectangle.Width, true))
                {
                    // The glyph is chosen by the item's Enabled flag, which serves as its checked
                    // state, and is rendered one pixel wider than the check box rectangle.
                    using (var i = FlatIcon.GetIconImage(boundItem.Enabled ? '\uE73A' : '\uE739', this._checkBoxRectangle.Width + 1, f, back))
                    {
                        e.Graphics.DrawImage(i, this._checkBoxRectangle.Left, e.Bounds.Top + this._checkBoxRectangle.Top);
                        textRect = new Rectangle(offsetCheckBox, e.Bounds.Top, e.Bounds.Width - offsetCheckBox, e.Bounds.Height);
                    }
                }
            }
            else
            {
                textRect = new Rectangle(0, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);
            }
            TextRenderer.DrawText(e.Graphics, boundItem.Text, listBox.Font,
                                textRect, fore, backImage, TextFormatFlags.VerticalCenter);
            // The outline shrinks by one pixel in each direction so its right and bottom lines
            // stay inside the text rectangle; selected items get a dotted line.
            if (this.Enabled)
            {
                var sizeRec = textRect;
                sizeRec.Size = new Size(sizeRec.Width - 1, sizeRec.Height - 1);
                using (var p2 = new Pen(border))
                {
                    if (selected)
                    {
                        p2.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    }
                    e.Graphics.DrawRectangle(p2, sizeRec);
                }
            }
        }
    }

    /// <summary>
    /// Items that implement IBoundListItem are returned as they are. Any other item is mapped onto
    /// the shared otherItem with its ToString text, or with an empty string when that text is null.
    /// </summary>
    private IBoundListItem GetBoundItem(int index)
    {
        if (index >= 0)
        {
            if (this.Items[index] is IBoundListItem item)
            {
                return item;
            }
        }
        string? s = this.Items[index].ToString();
        if (s != null)
            otherItem.Text = s;
        else
            otherItem.Text = string.Empty;
        return otherItem;
    }

    public int GetItemHeight(int index)
    {
        return listBox.GetItemHeight(index);
    }

    public string GetItemText(int index)
    {
        return listBox.GetItemText(listBox.Items[index]);
    }

    public string GetItemText(object item)
    {
        return listBox.GetItemText(item);
    }

    public Rectangle GetItemRectangle(int index)
    {
        return listBox.GetItemRectangle(index);
    }

    private void ListBox_DisplayMemberChanged(object? sender, EventArgs e)
    {
        this.DisplayMemberChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Space toggles the selected item only while check boxes are shown, and only that item's
    /// rectangle is repainted. Setting Handled stops the inner list box from also acting on the
    /// key.
    /// </summary>
    private void ListBox_KeyPress(object? sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == (char)32 && this.CheckBoxes)
        {
            var boundItem = this.listBox.SelectedItem as IBoundListItem;
            if (boundItem != null)
            {
                boundItem.Enabled = !boundItem.Enabled;
                this.listBox.Invalidate(this.GetItemRectangle(this.listBox.SelectedIndex));
                this.OnItemCheckedChanged(this.listBox, new FlatListBoxCheckChangedEventArgs(boundItem, boundItem.Enabled));
            }
            e.Handled = true;
        }
    }

    private void ListBox_MeasureItem(object? sender, MeasureItemEventArgs e)
    {
        this.MeasureItem?.Invoke(this, e);
    }

    /// <summary>
    /// Toggles only when the click lands on the same item that ListBox_MouseDown recorded from the
    /// check column, so pressing on one check and releasing over another item does nothing. Entries
    /// that are not IBoundListItem are never toggled by the mouse. The outer MouseClick is raised
    /// in every case.
    /// </summary>
    private void ListBox_MouseClick(object? sender, MouseEventArgs e)
    {
        if (this.CheckBoxes && this._checkBoxItem != -1)
        {
            int item = this.listBox.IndexFromPoint(e.X, e.Y);
            if (item == this._checkBoxItem)
            {
                var boundItem = this.Items[item] as IBoundListItem;
                if (boundItem != null)
                {
                    boundItem.Enabled = !boundItem.Enabled;
                    OnItemCheckedChanged(this.listBox, new FlatListBoxCheckChangedEventArgs(boundItem, boundItem.Enabled));
                    this.listBox.Refresh();
                }
            }
        }
        this.OnMouseClick(e);
    }

    private void ListBox_MouseDoubleClick(object? sender, MouseEventArgs e)
    {
        this.OnMouseDoubleClick(e);
    }

    /// <summary>
    /// The recorded item is reset on every press so that a stale index cannot carry over to the
    /// next click.
    /// </summary>
    private void ListBox_MouseDown(object? sender, MouseEventArgs e)
    {
        _checkBoxItem = -1;
        if (CheckBoxes && IsMouseOverCheckBox(e.X, e.Y))
        {
            _checkBoxItem = listBox.IndexFromPoint(e.X, e.Y);
        }
        OnMouseDown(e);
    }

    /// <summary>
    /// Tests only the horizontal check column, from the left margin to the glyph's right edge (4 to
    /// 20 for a 16-pixel glyph); the callers resolve the row with IndexFromPoint.
    /// </summary>
    private bool IsMouseOverCheckBox(int x, int y)
    {
        if (x >= kCheckBoxHorizontalOffset && x <= _checkBoxRectangle.Width + kCheckBoxHorizontalOffset)
        {
            return true;
        }
        return false;
    }

    private void ListBox_MouseEnter(object? sender, EventArgs e)
    {
        this.OnMouseEnter(e);
    }

    private void ListBox_MouseHover(object? sender, EventArgs e)
    {
        this.OnMouseHover(e);
    }

    /// <summary>
    /// Passing -1 repaints the last hovered item in its normal colours.
    /// </summary>
    private void ListBox_MouseLeave(object? sender, EventArgs e)
    {
        this.UpdateItemUnderMouse(-1);
        this.OnMouseLeave(e);
    }

    /// <summary>
    /// The pointer position is read from the screen and converted to client coordinates rather than
    /// taken from e. Below the last item IndexFromPoint returns ListBox.NoMatches (-1), which
    /// clears the hover.
    /// </summary>
    private void ListBox_MouseMove(object? sender, MouseEventArgs e)
    {
        var pt = listBox.PointToClient(MousePosition);
        var itemIndex = listBox.IndexFromPoint(pt);
        UpdateItemUnderMouse(itemIndex);
        this.OnMouseMove(e);
    }

    /// <summary>
    /// Repaints only the previous and the new hovered rows, not the whole list. While the list is
    /// empty the stored index is left unchanged, because GetItemRectangle needs a valid index.
    /// </summary>
    private void UpdateItemUnderMouse(int itemIndex)
    {
        if (_itemUnderMouse != itemIndex)
        {
            if (listBox.Items.Count > 0)
            {
                if (_itemUnderMouse != -1 && _itemUnderMouse < listBox.Items.Count)
                {
                    listBox.Invalidate(listBox.GetItemRectangle(_itemUnderMouse));
                }

                _itemUnderMouse = itemIndex;

                if (_itemUnderMouse != -1)
                {
                    listBox.Invalidate(listBox.GetItemRectangle(_itemUnderMouse));
                }
            }
        }
    }

    private void ListBox_MouseUp(object? sender, MouseEventArgs e)
    {
        this.OnMouseUp(e);
    }

    private void ListBox_SelectedIndexChanged(object? sender, EventArgs e)
    {
        this.SelectedIndexChanged?.Invoke(this, e);
    }

    private void ListBox_SelectedValueChanged(object? sender, EventArgs e)
    {
        this.SelectedValueChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Raises ItemCheckedChanged with this control as sender, whatever sender is passed in; derived
    /// controls can override this method to react to toggles.
    /// </summary>
    public virtual void OnItemCheckedChanged(object sender, FlatListBoxCheckChangedEventArgs e)
    {
        this.ItemCheckedChanged?.Invoke(this, e);
    }

    /// <summary>
    /// The handler must be removed because the shared options hold a delegate to this instance,
    /// which would keep it alive and let theme changes reach it after disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        if (disposing)
        {
            FlatOptions.Options.Changed -= this.FlatCake_Changed;
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Docks the owner-drawn list box inside a one-pixel padding and routes all of its events to
    /// the handlers above. OwnerDrawFixed gives every row the same ItemHeight and hands all
    /// painting to ListBox_DrawItem.
    /// </summary>
    private void InitializeComponent()
    {
        listBox = new ListBox();
        // set as .NET's ListBox gives them when unset: Mono's asks the parent, which asks it back
        listBox.ForeColor = SystemColors.WindowText;
        listBox.BackColor = SystemColors.Window;
        SuspendLayout();
        // 
        // listBox
        // 
        listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        listBox.Dock = DockStyle.Fill;
        listBox.DrawMode = DrawMode.OwnerDrawFixed;
        listBox.IntegralHeight = false;
        listBox.ItemHeight = 15;
        listBox.Location = new Point(1, 1);
        listBox.Name = "listBox";
        listBox.Size = new Size(148, 148);
        listBox.TabIndex = 0;
        listBox.DisplayMemberChanged += ListBox_DisplayMemberChanged!;
        listBox.DrawItem += ListBox_DrawItem!;
        listBox.KeyPress += ListBox_KeyPress!;
        listBox.MeasureItem += ListBox_MeasureItem!;
        listBox.MouseClick += ListBox_MouseClick!;
        listBox.MouseDoubleClick += ListBox_MouseDoubleClick!;
        listBox.MouseDown += ListBox_MouseDown!;
        listBox.MouseEnter += ListBox_MouseEnter!;
        listBox.MouseHover += ListBox_MouseHover!;
        listBox.MouseLeave += ListBox_MouseLeave!;
        listBox.MouseMove += ListBox_MouseMove!;
        listBox.MouseUp += ListBox_MouseUp!;
        listBox.SelectedIndexChanged += ListBox_SelectedIndexChanged!;
        listBox.SelectedValueChanged += ListBox_SelectedValueChanged!;
        // 
        // FlatListBox
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(listBox);
        this.Name = "FlatListBox";
        this.Padding = new Padding(1);
        ResumeLayout(false);
    }
}

/// <summary>
/// Carries the toggled item and its Enabled value as read after the toggle.
/// </summary>
public class FlatListBoxCheckChangedEventArgs : EventArgs
{
    public FlatListBoxCheckChangedEventArgs(object? item, bool newState)
    {
        this.Item = item;
        this.NewState = newState;
    }

    public object? Item { get; }
    public bool NewState { get; }
}
