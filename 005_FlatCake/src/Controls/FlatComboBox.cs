/*
 * Builds an owner-drawn combo box on ListControl from a borderless TextBox for the visible text
 * and a FlatListBox inside a ToolStripDropDown for the list. Items, data source and formatting
 * live in the list box. The combo keeps its own selected index and syncs it into the list box and
 * the text box, while typed text is searched among the items to pick the index. Events of child
 * controls are forwarded to the combo's own overrides so focus and clicks act on the whole
 * control. AdjustControls sets the height and the button and content rectangles used for painting
 * and hit testing, and shared FlatOptions changes reapply fonts.
 */
using System.Collections;
using System.ComponentModel;
using FlatCake.Colors;
using FlatCake.Drawing;
using FlatCake.Design;

namespace FlatCake.Controls
{
    [System.ComponentModel.Designer(typeof(FlatComboBoxDesigner))]
    public class FlatComboBox : ListControl
    {
/// <summary>
/// Upper limit in pixels for the list part of the popup; ShowDropDown uses this value plus 3 when
/// the first MaxDropDownItems items are taller.
/// </summary>
private int _dropDownHeight = 200;
        /// <summary>
        /// Applied to the list box each time the popup opens; AdjustControls and design-time
        /// resizes reset it to Width.
        /// </summary>
        private int _dropDownWidth;
        private readonly ToolStripControlHost _controlHost;
        private bool _isHovered;
        private bool _isFocused;
        private readonly FlatListBox _listBox;
        private int _maxDropDownItems = 8;
        private readonly ToolStripDropDown _popupControl;
        /// <summary>
        /// AdjustControls sets this before changing Height, so the resulting OnResize runs the
        /// layout once more against the new size; that nested call sets the same Height again,
        /// which raises no further resize.
        /// </summary>
        private bool _resize;
        /// <summary>
        /// The combo's own index, read by the SelectedIndex getter; -1 means nothing is selected.
        /// </summary>
        private int _selectedIndex = -1;
        private ComboBoxStyle _dropDownStyle = ComboBoxStyle.DropDown;
        private readonly TextBox _textBox;
        /// <summary>
        /// Both rectangles are set by AdjustControls: the button one for click hit testing, the
        /// content one for the border.
        /// </summary>
        private Rectangle _buttonRect = Rectangle.Empty;
        private Rectangle _contentRect = Rectangle.Empty;

        public FlatComboBox()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.SupportsTransparentBackColor
                | ControlStyles.UserMouse
                | ControlStyles.Selectable
                | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint
                | ControlStyles.ContainerControl, true);

            // Internal use and/or for designer
            FlatOptions.Options.Changed += FlatCake_Changed;
            // Allowed by SupportsTransparentBackColor; OnPaint clears with the paint-state color
            // anyway.
            BackColor = Color.Transparent;
            Height = 21;
            Width = 95;

            // Initialize TextBox
            SuspendLayout();
            // Position and width set here are overwritten by AdjustControls.
            _textBox = new TextBox
            {
                BorderStyle = BorderStyle.None,
                Location = new Point(3, 4),
                Margin = new Padding(0),
                Padding = new Padding(0),
                Size = new Size(60, 13),
                TabIndex = 0,
                TextAlign = HorizontalAlignment.Left,
                WordWrap = false
            };
            Controls.Add(_textBox);
            ResumeLayout(false);
            // Height becomes text box height plus 4 above and below, e.g. a 13-pixel text box
            // gives 21.
            AdjustControls();

            // Initialize FlatListBox
            _listBox = new()
            {
                IntegralHeight = true,
                SelectionMode = SelectionMode.One
            };
            // The host wraps the list box so it can be an item of the ToolStripDropDown.
            _controlHost = new(_listBox)
            {
                Padding = new Padding(0),
                Margin = new Padding(0),
                AutoSize = false
            };

            // Initialize popup dropdown
            _popupControl = new PopupControl
            {
                AutoSize = true,
                DropShadowEnabled = false,
                Margin = Padding.Empty,
                Padding = Padding.Empty
            };
            _popupControl.Items.Add(_controlHost);
            // Starts at the constructor's width of 95 until AdjustControls or a design-time resize
            // changes it.
            _dropDownWidth = Width;

            // event handlers
            _listBox.KeyDown += ListBox_KeyDown;
            _listBox.MeasureItem += ListBox_MeasureItem;
            _listBox.MouseClick += ListBox_MouseClick;
            _listBox.MouseMove += ListBox_MouseMove;
            _popupControl.Closed += PopupControl_Closed;
            _popupControl.Closing += PopupControl_Closing;
            _popupControl.KeyDown += PopupControl_KeyDown;
            _textBox.KeyDown += TextBox_KeyDown;
            _textBox.Resize += TextBox_Resize;
            _textBox.TextChanged += TextBox_TextChanged;

            UpdateColorsAndFonts();
        }

        /// <summary>
        /// Refresh repaints right away so the new font is shown without waiting for another
        /// invalidation.
        /// </summary>
        private void FlatCake_Changed(object sender, EventArgs e) {
            UpdateColorsAndFonts();
            Refresh();
        }
        private void UpdateColorsAndFonts()
        {
            // The text box gets the font explicitly as well as the combo.
            FlatOptions.Options.SetTextFont(this);
            FlatOptions.Options.SetTextFont(_textBox);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                FlatOptions.Options.Changed -= FlatCake_Changed;
                // The list box, its host and the popup are not in Controls, so base.Dispose would
                // not reach them.
                _listBox?.Dispose();
                _controlHost?.Dispose();
                _popupControl?.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Events

        /// <summary>
        ///     Occurs when IsDroppedDown changed to True.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs when IsDroppedDown changed to True.")]
        public event DroppedDownEventHandler DroppedDown;

        /// <summary>
        ///     Occurs when the SelectedIndex property changes.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs when the SelectedIndex property changes.")]
        public new event EventHandler SelectedIndexChanged;

        /// <summary>
        ///     Occurs when an item's height needs to be calculated.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs when an item's height needs to be calculated.")]
        public event MeasureItemEventHandler MeasureItem;

        #endregion Events

        #region Properties

        /// <summary>
        ///     Gets or sets the text associated with this control.
        /// </summary>
        public override string Text
        {
            // Text lives in the text box even when DropDownList hides it; OnPaint then draws this
            // text itself.
            get => _textBox.Text;
            set => _textBox.Text = value;
        }

        /// <summary>
        ///     Gets or sets the data source for this ComboBox.
        /// </summary>
        [Category("Data")]
        [DefaultValue(null)]
        public new object DataSource
        {
            get => base.DataSource;
            set
            {
                // The list box gets the source first so its items exist when OnDataSourceChanged
                // selects index 0.
                _listBox.DataSource = value;
                base.DataSource = value;
                OnDataSourceChanged(EventArgs.Empty);
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int DropDownWidth
        {
            get => _dropDownWidth;
            set => _dropDownWidth = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int DropDownHeight
        {
            get => _dropDownHeight;
            set => _dropDownHeight = value;
        }

        [Category("Behavior")]
        [DefaultValue(ComboBoxStyle.DropDown)]
        public ComboBoxStyle DropDownStyle
        {
            get => _dropDownStyle;
            set
            {
                _dropDownStyle = value;
                // DropDownList hides the text box, so OnPaint draws the text and a left click
                // anywhere toggles the popup.
                _textBox.Visible = value != ComboBoxStyle.DropDownList;
                Invalidate(true);
            }
        }

        /// <summary>
        ///     Gets whether the dropdown is currently visible.
        /// </summary>
        [Browsable(false)]
        public bool IsDroppedDown { get; private set; }

        /// <summary>
        ///     Gets an object representing the collection of the items contained in the FlatComboBox.
        /// </summary>
        [Category("Data")]
        public ListBox.ObjectCollection Items => _listBox.Items;

        /// <summary>
        ///     Gets or sets the maximum number of items to be shown in the dropdown
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(8)]
        public int MaxDropDownItems
        {
            get => _maxDropDownItems;
            set => _maxDropDownItems = value;
        }

        /// <summary>
        ///     Gets or sets currently selected item in the ComboBox.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedItem
        {
            get => _listBox.SelectedItem;
            set
            {
                _listBox.SelectedItem = value;
                // Routes through the SelectedIndex setter so the text box and event follow; an
                // item not in the list makes the list box report -1, which the setter's -1 rules
                // then handle.
                SelectedIndex = _listBox.SelectedIndex;
            }
        }

        [DefaultValue(null)]
        [Browsable(false)]
        public new object SelectedValue
        {
            get => base.SelectedValue;
            set => base.SelectedValue = value;
        }

        /// <summary>
        ///     Gets or sets a value specifying whether the items are to be displayed in a sorted order.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool Sorted
        {
            get => _listBox.Sorted;
            set => _listBox.Sorted = value;
        }

        #endregion Properties

        #region Methods

        protected override void OnDataSourceChanged(EventArgs e)
        {
            // Selects the first item; the SelectedIndex setter ignores this when the list is
            // empty.
            SelectedIndex = 0;
            base.OnDataSourceChanged(e);
        }

        protected override void OnDisplayMemberChanged(EventArgs e)
        {
            // The display member, format and value settings are copied to the list box, because
            // GetItemText there produces the shown and searched text.
            _listBox.DisplayMember = DisplayMember;
            base.OnDisplayMemberChanged(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            Invalidate(true);
            base.OnEnabledChanged(e);
        }

        protected override void OnFormatInfoChanged(EventArgs e)
        {
            _listBox.FormatInfo = FormatInfo;
            base.OnFormatInfoChanged(e);
        }

        protected override void OnFormatStringChanged(EventArgs e)
        {
            _listBox.FormatString = FormatString;
            base.OnFormatStringChanged(e);
        }

        protected override void OnFormattingEnabledChanged(EventArgs e)
        {
            _listBox.FormattingEnabled = FormattingEnabled;
            base.OnFormattingEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The paint-state colors are also pushed onto the text box so it blends with the drawn
            // background.
            TextBoxColors c = FlatTextBoxColor.GetColors(GetPaintState());

            if (DropDownStyle != ComboBoxStyle.DropDownList)
            {
                _textBox.BackColor = c.BackColor;
                _textBox.ForeColor = c.ForeColor;
            }

            using UseAntiAlias aa = new(e.Graphics);
            e.Graphics.Clear(c.BackColor);

            // Draw border
            var rect = new Rectangle(_contentRect.X, _contentRect.Y, _contentRect.Width - 1, _contentRect.Height - 1);

            using (Pen pen = new(c.BorderColor))
            {
                // The rectangle is one pixel smaller because DrawRectangle's outline reaches one
                // pixel past the right and bottom edges; focus adds a second outline one pixel
                // further in.
                e.Graphics.DrawRectangle(pen, rect);
                if (_isFocused)
                {
                    rect = new Rectangle(1, 1, _contentRect.Width - 3, _contentRect.Height - 3);
                    e.Graphics.DrawRectangle(pen, rect);
                }

                using (Pen arrowPen = new(c.ForeColor, 2))
                {
                    // Chevron with points 4 pixels apart; e.g. Width 95, Height 21 gives (90,8),
                    // (86,12), (82,8).
                    e.Graphics.DrawLines(arrowPen,
                    [
                        new Point(Width - 5, Height / 2 - 2),
                        new Point(Width - 9, Height / 2 + 2),
                        new Point(Width - 13, Height / 2 - 2)
                    ]);
                }

                if (DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    // Draws in the hidden text box's place, 3 pixels further left.
                    Rectangle textBounds = _textBox.Bounds;
                    textBounds.Offset(-3, 0);
                    TextRenderer.DrawText(e.Graphics, _textBox.Text, Font, textBounds, c.ForeColor, c.BackColor, TextFormatFlags.VerticalCenter);
                }
            }
        }

        /// <summary>
        /// No pressed state here; hover takes priority over focus.
        /// </summary>
        private PaintState GetPaintState()
        {
            if (!Enabled) return PaintState.Disabled;
            if (_isHovered) return PaintState.Hover;
            if (_isFocused) return PaintState.Focused;
            return PaintState.Normal;
        }

        private void HideDropDown()
        {
            // Cleared first so the flag is false even when the popup was already closed;
            // PopupControl_Closed clears it too.
            IsDroppedDown = false;
            if (_popupControl.IsDropDown)
            {
                _popupControl.Close();
                Invalidate();
            }
        }

        /// <summary>
        /// Opens the popup: sets the list width, sizes the list height from item heights, syncs the
        /// list selection, then shows it and raises DroppedDown.
        /// </summary>
        private void ShowDropDown()
        {
            // Set dropdown width
            _controlHost.Control.Width = _dropDownWidth;

            // Calculate dropdown height
            if (_listBox.Items.Count > 0)
            {
                int totalItemHeight = 0;
                int maxItemsHeight = 0;
                int maxHeight = 0;

                // Sums every item's height, records the sum of the first MaxDropDownItems items
                // and the tallest single item.
                for (int i = 0; i < _listBox.Items.Count; i++)
                {
                    var height = _listBox.GetItemHeight(i);
                    if (maxHeight < height)
                    {
                        maxHeight = height;
                    }

                    totalItemHeight += height;
                    if (i <= _maxDropDownItems - 1)
                    {
                        maxItemsHeight = totalItemHeight;
                    }

                    // Check if the item is currently selected
                    if (SelectedItem != null)
                    {
                        // Items are matched by ToString text, so if several match, the last one
                        // ends up selected in the list box.
                        if (_listBox.Items[i].ToString() == SelectedItem.ToString())
                        {
                            _listBox.SelectedIndex = i;
                        }
                    }
                }

                // Example with DropDownHeight 200 and MaxDropDownItems 8: twelve 15-pixel items
                // give 120, so height 123; one 15-pixel item is not taller than the tallest, so
                // 15+3=18; 8 items of 30 exceed 200, so 203.
                if (maxItemsHeight > _dropDownHeight)
                {
                    _listBox.Height = _dropDownHeight + 3;
                }
                else if (maxItemsHeight > maxHeight)
                {
                    _listBox.Height = maxItemsHeight + 3;
                }
                else
                {
                    _listBox.Height = maxHeight + 3;
                }
            }
            else
            {
                // An empty list still gets a small fixed height.
                _listBox.Height = 15;
            }

            // Show dropdown
            _popupControl.Show(this, CalculateDropPosition(), ToolStripDropDownDirection.BelowRight);
            Invalidate();
            // Set after Show, so DroppedDown handlers already see the popup open.
            IsDroppedDown = true;
            OnDroppedDown(this, EventArgs.Empty);
        }

        #region Overrides

        protected override void OnEnter(EventArgs e)
        {
            _isFocused = true;
            base.OnEnter(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            _isFocused = true;
            Invalidate(true);
            base.OnGotFocus(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            _isFocused = false;
            _isHovered = false;
            base.OnLeave(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            _isFocused = false;
            _isHovered = false;
            if (!ContainsFocus)
            {
                Invalidate();
            }
            base.OnLostFocus(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Up and Down count as input keys so they reach OnKeyDown instead of moving focus.
            if (keyData == Keys.Down || keyData == Keys.Up)
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only unhandled keys go to base, so KeyDown subscribers never see Down, Up, Space or
            // F4.
            switch (e.KeyCode)
            {
                case Keys.Down:
                    MoveSelect(+1);
                    break;

                case Keys.Up:
                    MoveSelect(-1);
                    break;

                case Keys.Space:
                    // Space only shows hover; OnKeyUp clears it.
                    _isHovered = true;
                    Invalidate();
                    break;

                case Keys.F4:
                    if (IsDroppedDown)
                    {
                        HideDropDown();
                    }
                    else
                    {
                        ShowDropDown();
                    }
                    break;
                    default:
                    base.OnKeyDown(e);
                    break;
            }
        }

        /// <summary>
        /// Wraps around: with 5 items, index 4 plus 1 becomes 0 and index 0 minus 1 becomes 4; an
        /// empty list gives -1, which the setter ignores.
        /// </summary>
        void MoveSelect(int delta) {
            int idx = SelectedIndex + delta;
            if (idx < 0) {
                idx = Items.Count - 1;
            }
            else if (idx > Items.Count - 1) {
                idx = 0;
            }
            SelectedIndex = idx;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            _isHovered = false;
            Invalidate();
            base.OnKeyUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Forwarded text box clicks arrive here as well; the cursor's screen position is
            // tested against the button rectangle in screen coordinates, and base is not called,
            // so MouseDown is not raised.
            if (e.Button == MouseButtons.Left)
            {
                // Mouseclick is in button
                if (RectangleToScreen(_buttonRect).Contains(MousePosition) || DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    if (IsDroppedDown)
                    {
                        HideDropDown();
                    }
                    else
                    {
                        ShowDropDown();
                    }
                }
                else
                {
                    // A click outside the button in an editable style moves focus into the text
                    // box instead.
                    _textBox.Focus();
                }
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Only when the combo itself holds focus, not its text box; scrolling down past the
            // last item is ignored by the setter, and up stops at 0.
            if (Focused)
            {
                if (e.Delta < 0)
                {
                    SelectedIndex++;
                }
                else if (e.Delta > 0)
                {
                    if (SelectedIndex > 0)
                    {
                        SelectedIndex--;
                    }
                }
            }
            base.OnMouseWheel(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Every added child forwards its mouse and focus events to this control's overrides,
            // so the text box acts as part of the combo.
            if (e.Control != null)
            {
                e.Control.MouseClick += Control_MouseClick;
                e.Control.MouseDown += Control_MouseDown;
                e.Control.MouseEnter += Control_MouseEnter;
                e.Control.MouseLeave += Control_MouseLeave;
                e.Control.GotFocus += Control_GotFocus;
                e.Control.LostFocus += Control_LostFocus;
                base.OnControlAdded(e);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // See _resize: the flag makes this resize rerun the layout once.
            if (_resize)
            {
                _resize = false;
                AdjustControls();
            }

            Invalidate(true);

            if (DesignMode)
            {
                // At design time the dropdown width tracks the control width.
                _dropDownWidth = Width;
            }
            base.OnResize(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Raises this class's own SelectedIndexChanged, which hides the base event, before the
            // base logic runs.
            SelectedIndexChanged?.Invoke(this, e);
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnValueMemberChanged(EventArgs e)
        {
            _listBox.ValueMember = ValueMember;
            base.OnValueMemberChanged(e);
        }

        /// <summary>
        /// Setter rules: ignored while the list box is null or empty, ignored for -1 when
        /// DataSource is set, ignored outside -1..Count-1, and a no-op when both indexes already
        /// equal the value.
        /// </summary>
        public override int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (_listBox != null)
                {
                    if (_listBox.Items.Count == 0)
                    {
                        return;
                    }
                    else
                    {
                        // https://learn.microsoft.com/en-us/dotnet/api/system.windows.forms.combobox.selectedindex?view=net-7.0#system-windows-forms-combobox-selectedindex
                        if (DataSource != null && value == -1)
                        {
                            return;
                        }
                    }
                    if (value <= _listBox.Items.Count - 1 && value >= -1)
                    {
                        if (_listBox.SelectedIndex != value || _selectedIndex != value)
                        {
                            _listBox.SelectedIndex = value;
                            _selectedIndex = value;
                            if (_listBox.SelectedItem != null)
                            {
                                // Setting the text fires TextChanged, whose FindItem returns this
                                // same index, so the nested setter call changes nothing; -1 clears
                                // the selection but leaves the text.
                                _textBox.Text = _listBox.GetItemText(_listBox.SelectedItem);
                            }
                            OnSelectedIndexChanged(EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These four ListControl overrides have empty bodies; items live in _listBox, which Items
        /// and DataSource forward to.
        /// </summary>
        protected override void RefreshItem(int index)
        {
        }

        protected override void RefreshItems()
        {
        }

        protected override void SetItemCore(int index, object value)
        {
        }

        protected override void SetItemsCore(IList items)
        {
        }

        #endregion Overrides

        #region Events / Handlers

        private void Control_LostFocus(object sender, EventArgs e)
        {
            // Child focus changes drive the combo's own focus flags and repaint.
            OnLostFocus(e);
        }

        private void Control_GotFocus(object sender, EventArgs e)
        {
            OnGotFocus(e);
        }
        private void Control_MouseClick(object sender, MouseEventArgs e)
        {
            OnMouseClick(e);
        }

        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        private void Control_MouseEnter(object sender, EventArgs e)
        {
            OnMouseEnter(e);
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            OnMouseLeave(e);
        }

        private void ListBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Inside the list, F4 or Enter only closes the popup and is marked handled.
            if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.Enter)
            {
                if (IsDroppedDown)
                {
                    HideDropDown();
                }

                e.Handled = true;
            }
        }

        private void ListBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            MeasureItem?.Invoke(this, e);
        }

        private void ListBox_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);
        }

        private void ListBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (_listBox.Items.Count == 0)
            {
                return;
            }

            // A click commits only when exactly one item is selected.
            if (_listBox.SelectedItems.Count != 1)
            {
                return;
            }

            SelectedIndex = _listBox.SelectedIndex;

            if (DropDownStyle == ComboBoxStyle.DropDownList)
            {
                Invalidate(true);
            }

            HideDropDown();
        }

        private void PopupControl_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Every close path, including auto-close and Escape, commits the list box selection to
            // the combo.
            SelectedIndex = _listBox.SelectedIndex;

            // It can be either due to autoclose or closed prog (escape key) so we need to ensure IsDroppedDown property
            IsDroppedDown = false;
            Invalidate(true);
        }

        private void PopupControl_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // A click on the combo itself does not auto-close the popup; otherwise Closed would
            // clear IsDroppedDown first and OnMouseDown would reopen it.
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
            {
                if (ClientRectangle.Contains(PointToClient(MousePosition)))
                {
                    e.Cancel = true;
                }
            }
        }

        private void PopupControl_KeyDown(object sender, KeyEventArgs e)
        {
            // F4 or Enter in the popup toggles it and is marked handled.
            if (e.KeyCode == Keys.F4 || e.KeyCode == Keys.Enter)
            {
                if (IsDroppedDown)
                {
                    HideDropDown();
                }
                else
                {
                    ShowDropDown();
                }

                e.Handled = true;
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // F4 in the text box toggles the popup instead of reaching the text box.
            if (e.KeyCode == Keys.F4)
            {
                if (IsDroppedDown)
                {
                    HideDropDown();
                }
                else
                {
                    ShowDropDown();
                }
                e.Handled = true;
            }
        }

        private void TextBox_Resize(object sender, EventArgs e)
        {
            AdjustControls();
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            // Typing selects the item whose display text equals the text exactly; no match gives
            // -1, which clears the selection unless DataSource is set.
            SelectedIndex = FindItem(_textBox.Text);
            OnTextChanged(e);
        }

        /// <summary>
        /// Returns the first index whose display text matches with ordinal, case-sensitive
        /// comparison, or -1.
        /// </summary>
        private int FindItem(string text)
        {
            for (int i = 0; i < _listBox.Items.Count; i++)
            {
                if (_listBox.GetItemText(_listBox.Items[i]) == text)
                {
                    return i;
                }
            }
            return -1;
        }
        #endregion Events / Handlers
        #endregion Methods


        #region AdjustControls

        /// <summary>
        /// Example with a 13-pixel text box and Width 95: Height 21, button at x 77 sized 18 by 21,
        /// text box width 77-1-5 = 71, content rectangle 95 by 21.
        /// </summary>
        private void AdjustControls()
        {
            SuspendLayout();
            _resize = true;
            _textBox.Top = 4;
            _textBox.Left = 5;
            Height = _textBox.Top + _textBox.Height + _textBox.Top;
            _buttonRect = new Rectangle(ClientRectangle.Width - 18, ClientRectangle.Top, 18, _textBox.Height + 2 * _textBox.Top);
            _textBox.Width = _buttonRect.Left - 1 - _textBox.Left;
            _contentRect = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, _textBox.Height + 2 * _textBox.Top);

            //Update drop down width
            _dropDownWidth = Width;
            ResumeLayout();
            Invalidate(true);
        }

        #endregion AdjustControls

        #region Calculate Drop Position

        Point CalculateDropPosition()
        {
            // Default is directly below the control.
            var pt = new Point(0, Height);
            Screen screen = Screen.FromControl(this);
            if (screen != null)
            {
                // Example: top at screen y 1000, Height 21, host height 123, working bottom 1040
                // gives 1144 past the bottom, so y becomes -130 and the list opens above.
                if (PointToScreen(new Point(0, 0)).Y + Height + _controlHost.Height > screen.WorkingArea.Bottom)
                {
                    pt.Y = -_controlHost.Height - 7;
                }
            }
            return pt;
        }

        #endregion Calculate Drop Position

        /// <summary>
        /// Raised by ShowDropDown after the popup is shown and IsDroppedDown is set.
        /// </summary>
        public virtual void OnDroppedDown(object sender, EventArgs e)
        {
            DroppedDown?.Invoke(this, e);
        }

    }

}
