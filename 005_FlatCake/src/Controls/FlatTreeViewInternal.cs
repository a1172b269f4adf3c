/*
 * Owner-drawn TreeView that follows the shared theme options. On every options change it reapplies
 * font, row height, colours and checkbox images inside one BeginUpdate/EndUpdate pair. OnDrawNode
 * paints node text in theme colours, with a dotted border on selected or focused rows instead of a
 * filled highlight. OnMouseDown records whether a click was a double-click, and the next
 * BeforeExpand or BeforeCollapse consumes that flag to block double-click expansion unless
 * DoubleClickExpand is set.
 */
using FlatCake.Colors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FlatCake.Controls;

/// <summary>
/// A flattened TreeView.
/// </summary>
internal sealed class FlatTreeViewInternal : TreeView
{
    private Image? _checkboxImageOff;
    private Image? _checkboxImageOn;
    private bool _checkboxes;
    /// <summary>
    /// Set by each mouse-down and cleared by the next BeforeExpand or BeforeCollapse, so one
    /// double-click affects at most one expand or collapse.
    /// </summary>
    private bool _wasDoubleClick;

    #region Constructor, Destructor
    /// <summary>
    /// Initializes a new instance of the <see cref="FlatTreeViewInternal"/> class.
    /// </summary>
    public FlatTreeViewInternal()
        : base()
    {
        this.FullRowSelect = false;
        this.StateImageList = new ImageList();
        this.FocusColor = ForeColor;
        // Only the text is owner-drawn; the system still draws lines, plus/minus glyphs and state
        // images, which is why the checkbox glyphs go into StateImageList.
        this.DrawMode = TreeViewDrawMode.OwnerDrawText;

        // The shared options object holds this handler, and so keeps the control reachable, until
        // Dispose removes it.
        FlatOptions.Options.Changed += new EventHandler(FlatCake_Changed);
        UpdateColorsAndFonts();
    }

    private void FlatCake_Changed(object? sender, EventArgs e) => UpdateColorsAndFonts();

    private void UpdateColorsAndFonts()
    {
        try
        {
            this.BeginUpdate();
            FlatOptions.Options.SetTextFont(this);

            // Rows are two pixels taller than the themed font, so a 15-pixel font gives 17-pixel
            // rows with room for the dotted border.
            this.ItemHeight = this.Font.Height + 2;

            this.AssignColors();
            this.AssignCheckBoxImages();
        }
        finally
        {
            this.EndUpdate();
        }
    }

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="FlatTreeViewInternal"/> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // A new delegate for the same instance method compares equal to the one added in the
            // constructor, so this removes that subscription.
            FlatOptions.Options.Changed -= new EventHandler(FlatCake_Changed);

            this.StateImageList?.Dispose();

            _checkboxImageOff?.Dispose();
            _checkboxImageOff = null;

            _checkboxImageOn?.Dispose();
            _checkboxImageOn = null;
        }

        base.Dispose(disposing);
    }
    #endregion

    #region Public Properties        
    /// <summary>Gets or sets a value indicating whether tree nodes have check boxes.</summary>
    [DefaultValue(false)]
    [Category("Appearance")]
    public bool CheckBoxes
    {
        get => _checkboxes;
        set
        {
            // Equal values do nothing. Otherwise the field is set first, because
            // AssignCheckBoxImages reads it, then images are rebuilt, and only then is the base
            // TreeView switched.
            if (value != _checkboxes)
            {
                this._checkboxes = value;
                this.AssignCheckBoxImages();
                base.CheckBoxes = value;
            }
        }
    }

    [Browsable(false)]
    internal int CheckBoxWidth => 16;


    /// <summary>Gets or sets a value indicating whether tree nodes can be expanded when they are double-clicked.</summary>
    [DefaultValue(false)]
    [Category("Behavior")]
    public bool DoubleClickExpand { get; set; }

    [Browsable(false)]
    public Color FocusColor { get; private set; }
    #endregion

    #region Base overrides
    /// <summary>Raises the <see cref="E:TreeView.AfterCheck"/> event.</summary>
    /// <param name="e">A <see cref="T:TreeViewEventArgs"/> that contains the event data.</param>
    protected override void OnAfterCheck(TreeViewEventArgs e)
    {
        var node = e.Node;
        if (node is not null && !node.IsSelected)
        {
            this.SelectedNode = e.Node;
        }

        base.OnAfterCheck(e);
    }

    /// <summary>Raises the <see cref="E:TreeView.BeforeCollapse" /> event.</summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.TreeViewCancelEventArgs" /> that contains the event data.</param>
    protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
    {
        // A collapse reported as a Collapse action right after a double-click is cancelled without
        // raising BeforeCollapse; every other case passes through to the base.
        if (!this.DoubleClickExpand && _wasDoubleClick && e.Action == TreeViewAction.Collapse)
        {
            e.Cancel = true;
        }
        else
        {
            base.OnBeforeCollapse(e);
        }

        _wasDoubleClick = false;
    }

    /// <summary>Raises the <see cref="E:TreeView.BeforeExpand" /> event.</summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.TreeViewCancelEventArgs" /> that contains the event data.</param>
    protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
    {
        if (!this.DoubleClickExpand && _wasDoubleClick && e.Action == TreeViewAction.Expand)
        {
            e.Cancel = true;
        }
        else
        {
            base.OnBeforeExpand(e);
        }

        _wasDoubleClick = false;
    }

    /// <summary>
    /// Raises the <see cref="E:TreeView.DrawNode"/> event.
    /// </summary>
    /// <param name="e">A <see cref="T:DrawTreeNodeEventArgs"/> that contains the event data.</param>
    protected override void OnDrawNode(DrawTreeNodeEventArgs e)
    {
        if (e.Bounds.Height < 1 || e.Bounds.Width < 1)
            return;

        if (e.Node is null)
            return;

        // Width is stretched to at least the control width minus the node's X and 24 pixels, so
        // fill and border reach across the row; with Width 300 and X 40 that is 236 pixels.
        Rectangle bounds = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Max(e.Bounds.Width, this.Width - (e.Bounds.X + 24)), e.Bounds.Height);
        Color foreColor = ForeColor;
        Color backColor = BackColor;
        Color borderColor = BackColor;

        if ((e.State & TreeNodeStates.Focused) != 0)
        {
            foreColor = FocusColor;
            borderColor = FocusColor;
        }

        Rectangle newBounds = new Rectangle(bounds.X + 6, bounds.Y, bounds.Width - 6, bounds.Height);

        using (SolidBrush backgroundBrush = new SolidBrush(backColor))
        {
            Rectangle rec = bounds;
            rec.Inflate(-1, 0);
            e.Graphics.FillRectangle(backgroundBrush, rec);
        }

        var font = e.Node.TreeView!.Font;
        TextRenderer.DrawText(e.Graphics, e.Node.Text, font, newBounds, foreColor, backColor, TextFormatFlags.Default);

        var borderRect = newBounds;
        // Shrinking by two pixels in width and one in height keeps the outline inside the node
        // bounds, since DrawRectangle also paints the right and bottom edge pixels.
        borderRect.Size = new Size(borderRect.Width - 2, borderRect.Height - 1);
        using Pen pen = new Pen(this.ContainsFocus ? borderColor : foreColor);
        if ((e.State & (TreeNodeStates.Selected | TreeNodeStates.Focused)) != 0)
        {
            pen.DashStyle = DashStyle.Dot;
            e.Graphics.DrawRectangle(pen, borderRect);
        }
    }

    /// <summary>Raises the  "MouseDown"  event.</summary>
    /// <param name="e">A <see cref="T:MouseEventArgs" /> containing the event data.</param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        _wasDoubleClick = e.Clicks > 1;
        base.OnMouseDown(e);
    }
    #endregion

    #region Private functions
    private void AssignCheckBoxImages()
    {
        if (this.StateImageList is null)
            return;

        this.StateImageList.Images.Clear();

        if (this.CheckBoxes)
        {
            this._checkboxImageOff?.Dispose();
            this._checkboxImageOff = this.GetCheckboxImage(false, this.ForeColor, this.BackColor);
            // Unchecked is added before checked, so they take indices 0 and 1, the order TreeView
            // uses for checkbox state images.
            this.StateImageList.Images.Add(this._checkboxImageOff);

            this._checkboxImageOn?.Dispose();
            this._checkboxImageOn = this.GetCheckboxImage(true, this.ForeColor, this.BackColor);
            this.StateImageList.Images.Add(this._checkboxImageOn);
        }
    }

    private void AssignColors()
    {
        var cb = FlatCheckBoxColor.GetColors(PaintState.Normal);
        ForeColor = cb.ForeColor;
        this.LineColor = cb.ForeColor;
        this.BackColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);

        cb = FlatCheckBoxColor.GetColors(PaintState.Focused);
        FocusColor = cb.ForeColor;
    }

    private Bitmap GetCheckboxImage(bool state, Color foreColor, Color backColor)
    {
        // The glyph font is sized to CheckBoxWidth and disposed after rendering; the image size
        // argument is one larger, 17 for 16, and only the character depends on state.
        using var font = FlatIcon.GetFont(this.CheckBoxWidth, true);
        var image = FlatIcon.GetIconImage(state ? '\uE73A' : '\uE739',
                                          this.CheckBoxWidth + 1,
                                          font,
                                          foreColor,
                                          backColor);

        return image;
    }
    #endregion

}
