/*
 * Draws a vertical list of steps, each a bordered box with a title over a subtitle, and draws the
 * selected step as an arrow reaching into a right-hand margin. Layout rests on a row height of
 * item height plus leading. OnSizeChanged turns that row height into a count of visible rows and a
 * clamped first visible row, and painting, hit-testing and scrolling all read these fields.
 * SetSelectedIndex moves the Selected flag between items and scrolls the window. The mouse
 * handlers map a point back to an item index and raise ItemClicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using FlatCake.Colors;

namespace FlatCake.Controls
{
    public class FlatStepList : Control
    {
        protected const int kRowLeadingDefault = 4;
        protected const int kItemHeightDefault = 60;
        protected const int kItemPaddingDefault = 6;
        protected const int kArrowWidthDefault = 20;
        protected const int kBorderWidthDefault = 1;
        private const ContentAlignment kTextAlignDefault = ContentAlignment.TopLeft;

        private int _selectedIndex;
        private int _itemWidth;
        private int _arrowWidth;
        private int _itemHeight;
        private int _rowLeading;
        /// <summary>
        /// Item height plus leading, rebuilt by both setters; OnSizeChanged and
        /// GetItemIndexFromLocation divide by it, so ItemHeight + RowLeading must not be zero. The
        /// defaults give 60 + 4 = 64.
        /// </summary>
        private int _rowHeight;
        /// <summary>
        /// Number of whole rows that fit in the client height: at least 1 once OnSizeChanged has
        /// run, and 0 before, when GetVisibleItems returns nothing to paint.
        /// </summary>
        private int _visibleRows;
        private int _topRow;
        private ContentAlignment _textAlign;

        public FlatStepList()
        {
            Items = [];
            _selectedIndex = -1;
            // RowLeading and ItemHeight may be set in either order, because each setter rebuilds
            // _rowHeight from both fields, giving 64 after the second call.
            RowLeading = kRowLeadingDefault;
            ItemHeight = kItemHeightDefault;
            ItemPadding = kItemPaddingDefault;
            ArrowWidth = kArrowWidthDefault;
            BorderWidth = kBorderWidthDefault;
            TextAlign = kTextAlignDefault;
            // A copy of Font as it is at construction, so assigning a new Font later does not
            // change the title font.
            TitleFont = (Font)Font.Clone();
        }

        /// <summary>
        /// Raised with the absolute index in Items of any step hit by a click, whether or not the
        /// hand cursor is shown for it.
        /// </summary>
        public event EventHandler<int> ItemClicked;

        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Font TitleFont { get; set; }

        [DefaultValue(kRowLeadingDefault)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public virtual int RowLeading
        {
            get
            {
                return _rowLeading;
            }

            set
            {
                _rowLeading = value;
                _rowHeight = _itemHeight + _rowLeading;
            }
        }

        [DefaultValue(kItemHeightDefault)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public virtual int ItemHeight
        {
            get
            {
                return _itemHeight;
            }

            set
            {
                _itemHeight = value;
                _rowHeight = _itemHeight + _rowLeading;
            }
        }

        [DefaultValue(kItemPaddingDefault)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public virtual int ItemPadding { get; set; }

        [DefaultValue(kArrowWidthDefault)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int ArrowWidth
        {
            get
            {
                return _arrowWidth;
            }

            set
            {
                // The arrow margin is taken out of the client width, so the box width follows it:
                // width 200 and arrow 20 give boxes 180 wide.
                _arrowWidth = value;
                SetItemWidth();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int ItemWidth { get { return _itemWidth; } }

        [DefaultValue(kBorderWidthDefault)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int BorderWidth { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FlatStepListItem> Items { get; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }

            set
            {
                SetSelectedIndex(value);
            }
        }

        [DefaultValue(kTextAlignDefault)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ContentAlignment TextAlign
        {
            get
            {
                return _textAlign;
            }

            set
            {
                _textAlign = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Appends a step and returns its index; the selection and the first visible row stay as
        /// they are.
        /// </summary>
        public int Add(string title, string subTitle)
        {
            var item = new FlatStepListItem(this, title, subTitle);
            Items.Add(item);
            Invalidate();
            return Items.Count - 1;
        }

        protected void SetSelectedIndex(int value)
        {
            // An index past the last item is ignored outright, leaving the old selection, its flag
            // and the scroll position untouched.
            if (value > Items.Count - 1)
            {
                return;
            }

            if (_selectedIndex >= 0 && _selectedIndex < Items.Count)
            {
                Items[_selectedIndex].Selected = false;
            }

            // Anything below -1 clears the selection, e.g. -7 becomes -1, so the field holds
            // either -1 or an index valid at this moment.
            if (value < -1)
            {
                value = -1;
            }

            _selectedIndex = value;
            if (_selectedIndex >= 0 && _selectedIndex < Items.Count)
            {
                Items[_selectedIndex].Selected = true;
            }

            EnsureSelectedVisible();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Only the slice starting at _topRow is drawn; i is the visible row, not the item
            // index, and every rectangle is computed from it.
            var visibleItems = GetVisibleItems();
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            for (int i = 0; i < visibleItems.Count; i++)
            {
                FlatStepListItem item = visibleItems[i];
                ButtonColors colors = FlatButtonColor.GetColors(GetPaintState(item.Selected));
                DrawItemBorderAndBackground(e.Graphics, item, colors, i);

                Rectangle itemContentRect = GetItemContentRectangle(i);
                Rectangle subTitleRect = itemContentRect;
                TextFormatFlags textFlags = FlatPaint.GetTextFormatFlags(TextAlign) | TextFormatFlags.SingleLine;
                Size titleSize = TextRenderer.MeasureText(e.Graphics, item.Title, TitleFont, itemContentRect.Size, textFlags);

                TextRenderer.DrawText(e.Graphics, item.Title, TitleFont, itemContentRect, colors.ForeColor, colors.BackColor, textFlags);

                subTitleRect.Y = itemContentRect.Y;
                // itemContentRect.Y moves to the next row's content top and serves only as a
                // limit: the subtitle is drawn if it starts above it. With padding 6, row 0
                // content sits at y 6 and is 60 - 12 = 48 high; a 15-pixel title puts the subtitle
                // at y 21, above 70, so it is drawn 48 - 15 = 33 high.
                itemContentRect.Y += _rowHeight;
                subTitleRect.Y += titleSize.Height;

                if (subTitleRect.Y < itemContentRect.Y)
                {
                    subTitleRect.Height -= titleSize.Height;
                    TextRenderer.DrawText(e.Graphics, item.SubTitle, Font, subTitleRect, colors.ForeColor, colors.BackColor, textFlags);
                }
            }
        }

        /// <summary>
        /// A disabled control overrides selection; otherwise unselected items take the Focused
        /// colour set and the selected item the Normal set.
        /// </summary>
        private PaintState GetPaintState(bool selected)
        {
            if (!Enabled)
            {
                return PaintState.Disabled;
            }

            if (!selected)
            {
                return PaintState.Focused;
            }
            return PaintState.Normal;
        }

        private void DrawItemBorderAndBackground(Graphics g, FlatStepListItem item, ButtonColors colors, int row)
        {
            Rectangle itemRect = GetItemBorderRectangle(row);
            // A pen draws centred on its path, so a wide border would spill half its width outside
            // the box; insetting by BorderWidth / 2 keeps it inside, e.g. width 3 insets by 1.
            if (BorderWidth > 1)
            {
                 int offset = BorderWidth / 2;
                 itemRect.Inflate(-offset, -offset);
            }

            using var borderPen = new Pen(colors.BorderColor, BorderWidth);
            if (item.Selected)
            {
                // The tip sits at the client's right edge less the border width, halfway down the
                // box, so it crosses the arrow margin. With client width 200, arrow 20 and item
                // height 60, the box spans x 0 to 180 and the tip is at (199, 30).
                var points = new[] {
                    new Point(itemRect.X, itemRect.Y),
                    new Point(itemRect.X + itemRect.Width, itemRect.Y),
                    new Point(itemRect.X + ClientRectangle.Width - BorderWidth, itemRect.Y + itemRect.Height / 2),
                    new Point(itemRect.X + itemRect.Width, itemRect.Y + itemRect.Height - 1),
                    new Point(itemRect.X, itemRect.Y + itemRect.Height - 1)
                    };


                using var backBrush = new SolidBrush(colors.BackColor);
                g.FillPolygon(backBrush, points);
                g.DrawPolygon(borderPen, points);
            }
            else
            {
                using var backBrush = new SolidBrush(colors.BackColor);
                g.FillRectangle(backBrush, itemRect);
                g.DrawRectangle(borderPen, itemRect);
            }
        }

        /// <summary>
        /// Returns up to _visibleRows items from _topRow on, stopping early at the end of Items.
        /// </summary>
        private List<FlatStepListItem> GetVisibleItems()
        {
            List<FlatStepListItem> list = new(_visibleRows);
            for (int i = 0; i < _visibleRows; i++)
            {
                int index = i + _topRow;
                if (index >= Items.Count)
                {
                    return list;
                }
                list.Add(Items[index]);
            }
            return list;
        }

        private Rectangle GetItemBorderRectangle(int row)
        {
            return new Rectangle(ClientRectangle.X, ClientRectangle.Y + _rowHeight * row, ItemWidth, ItemHeight);
        }

        private Rectangle GetItemContentRectangle(int row)
        {
            return new Rectangle(ClientRectangle.X + ItemPadding, ClientRectangle.Y + _rowHeight * row + ItemPadding, ItemWidth - ItemPadding * 2, ItemHeight - ItemPadding * 2);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Integer division drops a partly fitting row: height 200 with row height 64 gives 3,
            // and any height under 64 still counts as 1.
            _visibleRows = ClientRectangle.Height / _rowHeight;
            if (_visibleRows == 0)
            {
                _visibleRows = 1;
            }

            // Pulls _topRow back so the last page is full: with 10 items and 3 rows, a top of 9
            // becomes 7. With fewer items than rows the result is negative, and the next line
            // raises it to 0.
            if (_topRow + _visibleRows > Items.Count)
            {
                _topRow = Items.Count - _visibleRows;
            }

            _topRow = Math.Max(_topRow, 0);

            SetItemWidth();
            EnsureSelectedVisible();
            Invalidate();
            base.OnSizeChanged(e);
        }

        private void SetItemWidth()
        {
            _itemWidth = ClientRectangle.Width - _arrowWidth;
        }

        /// <summary>
        /// Scrolls only as far as needed: a selection above the window becomes row 0 and one below
        /// it becomes the last row, e.g. 3 rows, top 0 and selection 5 give top 3. With no
        /// selection (-1) neither branch moves _topRow.
        /// </summary>
        private void EnsureSelectedVisible()
        {
            if (_selectedIndex > -1 && _selectedIndex < _topRow)
            {
                _topRow = _selectedIndex;
                return;
            }


            if (_selectedIndex > _topRow + _visibleRows - 1)
            {
                _topRow = _selectedIndex - _visibleRows + 1;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Cursor current = Cursor;
            Cursor target = Cursors.Default;

            var index = GetItemIndexFromLocation(e.Location);
            // The hand cursor marks only the steps before the selected one, and Cursor is assigned
            // only when it would change.
            if (index != -1 && IsClickableItem(index))
            {
                target = Cursors.Hand;
            }
            if (target != current)
            {
                Cursor = target;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            var index = GetItemIndexFromLocation(e.Location);
            // -1 means no box was hit, so clicks on leading gaps or in the arrow margin raise
            // nothing.
            if (index != -1)
            {
                ItemClicked?.Invoke(this, index);
            }
            base.OnMouseClick(e);
        }

        private bool IsClickableItem(int index)
        {
            return index < _selectedIndex;
        }

        private int GetItemIndexFromLocation(Point location)
        {
            // Picks a visible row by dividing Y by the row height, then tests the point against
            // that row's box, which rejects the leading gap: with row height 64, y 62 is row 0 but
            // lies below its 60-pixel box, so the result is -1. Rows past the visible count or
            // past the end of Items also give -1; otherwise _topRow is added to return an index
            // into Items.
            int row = location.Y / _rowHeight;
            if (GetItemBorderRectangle(row).Contains(location.X, location.Y))
            {
                if (row > _visibleRows - 1)
                {
                    return -1;
                }
                row += _topRow;
                if (row < Items.Count)
                {
                    return row;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// One step's texts and selection flag; the title and subtitle setters repaint Owner, so Owner
    /// must be set when they are used.
    /// </summary>
    public sealed class FlatStepListItem
    {
        private string _title;
        private string _subTitle;

        public FlatStepListItem(FlatStepList owner, string title, string subTitle)
        {
            _title = title;
            _subTitle = subTitle;
            Owner = owner;
        }

        public FlatStepList Owner { get; }

        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                _title = value;
                Owner.Invalidate();
            }
        }

        public string SubTitle
        {
            get
            {
                return _subTitle;
            }

            set
            {
                _subTitle = value;
                Owner.Invalidate();
            }
        }

        /// <summary>
        /// Written by SetSelectedIndex to match SelectedIndex and read by OnPaint for colours and
        /// shape; setting it directly neither repaints nor changes SelectedIndex.
        /// </summary>
        public bool Selected { get; set; }
    }
}
