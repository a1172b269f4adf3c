/*
 * Wraps a FlatTreeViewInternal tree in a user control that paints a themed background and an
 * optional one-pixel frame, insets the tree inside it, and passes most tree properties, methods
 * and events through to the host. When Arrange is on, the drag handlers run in a fixed order.
 * ItemDrag records the node and starts the image-list drag, and DragEnter shows the image.
 * DragOver scrolls, asks the host through AllowDropNode, picks a drop segment and draws a marker.
 * DragDrop then moves or copies the node to the last target and segment that DragOver recorded.
 * Theme changes arrive through FlatOptions.Options.Changed and recolour the control.
 */
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using FlatCake.Colors;
using FlatCake.Native;

namespace FlatCake.Controls;

public class FlatTreeView : UserControl
{
    /// <summary>
    /// Win32 vertical-scroll message and its line-up and line-down codes, sent to the inner tree to
    /// scroll one row while dragging near its edges.
    /// </summary>
    private const            uint               WM_VSCROLL  = 0x0115;
    private const            nuint              SB_LINEUP   = 0;
    private const            nuint              SB_LINEDOWN = 1;

    /// <summary>
    /// Counts constructed instances so each inner tree gets a distinct name, such as
    /// treeViewInternal1, treeViewInternal2.
    /// </summary>
    private static           int                instanceCount;
    /// <summary>
    /// Static, so one dragged node is shared by all instances; the drag handlers compare its
    /// TreeView with this control's tree to ignore drags that started in another one.
    /// </summary>
    private static           TreeNode?          _dragNode;
    /// <summary>
    /// Measures the time since the last auto-scroll step; OkToScroll restarts it.
    /// </summary>
    private readonly         Stopwatch          _scrollTimer;
    private                  bool               _arrange;
    /// <summary>
    /// Fallback drop target taken at drag start, used when the pointer is over empty space where no
    /// node is hit.
    /// </summary>
    private                  TreeNode?          _lastNode;
    /// <summary>
    /// Segment and target drawn by the last DragOver; DragDrop acts on these rather than
    /// recomputing from the drop point, and DragOver skips redrawing while both stay unchanged.
    /// </summary>
    private                  DropSegment        _lastSegment;
    private                  TreeNode?          _lastTarget;
    /// <summary>
    /// Created on the first drag; holds only the current drag image, always at index 0.
    /// </summary>
    private                  ImageList?         _imageListDrag;
    private                  IContainer?        components;
    private                  FlatTreeViewInternal flatTreeViewInternal1;

    public FlatTreeView()
    {
        // User painting lets OnPaint draw the themed background and frame; ResizeRedraw repaints
        // the frame on every size change.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        InitializeComponent();

        // Layout is suspended while these settings are applied, so the tree lays out once.
        flatTreeViewInternal1.SuspendLayout();
        flatTreeViewInternal1.Name          = "treeViewInternal" + ++instanceCount;
        flatTreeViewInternal1.BorderStyle   = BorderStyle.None;
        flatTreeViewInternal1.Anchor        = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        flatTreeViewInternal1.FullRowSelect = false;
        flatTreeViewInternal1.HideSelection = false;
        flatTreeViewInternal1.HotTracking   = false;
        flatTreeViewInternal1.LabelEdit     = false;
        flatTreeViewInternal1.Scrollable    = true;
        flatTreeViewInternal1.ResumeLayout();

        Border       = true;
        // Started here, so the first auto-scroll can happen 250 ms after construction.
        _scrollTimer = new Stopwatch();
        _scrollTimer.Start();

        // The subscription is removed in Dispose; otherwise the options object would keep
        // referencing this control after it is gone.
        FlatOptions.Options.Changed += FlatCake_Changed;
        UpdateFontsAndColors();
    }

    private void FlatCake_Changed(object? sender, EventArgs e) =>
        UpdateFontsAndColors();

    /// <summary>
    /// Sets colours only: the foreground comes from the normal check-box palette and the background
    /// from the form colour for the current theme mode.
    /// </summary>
    private void UpdateFontsAndColors()
    {
        var colors = FlatCheckBoxColor.GetColors(PaintState.Normal);
        ForeColor = colors.ForeColor;
        BackColor = FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);
    }

    #region Properties

    [DefaultValue(false)]
    public bool Arrange
    {
        get => _arrange;
        // When true, dropping is enabled on the inner tree and the Rearrange handlers are
        // attached; when false, they are detached.
        set
        {
            var changed = _arrange != value;
            _arrange = value;
            flatTreeViewInternal1.AllowDrop = value;
            if (changed) AssignArrangeEvents();
        }
    }

    [Category("Appearance")]
    [DefaultValue(true)]
    public bool Border { get; set; }

    [Category("Behavior")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool CheckBoxes
    {
        get => flatTreeViewInternal1.CheckBoxes;
        set => flatTreeViewInternal1.CheckBoxes = value;
    }

    [Category("Behavior")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool DoubleClickExpand
    {
        get => flatTreeViewInternal1.DoubleClickExpand;
        set => flatTreeViewInternal1.DoubleClickExpand = value;
    }

    [Browsable(false)]
    public Color FocusColor => flatTreeViewInternal1.FocusColor;

    [Category("Behavior")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int ImageIndex
    {
        get => flatTreeViewInternal1.ImageIndex;
        set => flatTreeViewInternal1.ImageIndex = value;
    }

    [Category("Behavior")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string? ImageKey
    {
        get => flatTreeViewInternal1.ImageKey;
        set => flatTreeViewInternal1.ImageKey = value;
    }

    [Category("Behavior")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public ImageList? ImageList
    {
        get => flatTreeViewInternal1.ImageList;
        set => flatTreeViewInternal1.ImageList = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int ItemHeight
    {
        get => flatTreeViewInternal1.ItemHeight;
        set
        {
            // The height is clamped to at least the font height plus 2; with a 15-pixel font,
            // setting 12 gives 17. The inner tree is written only when the value actually changes.
            value = Math.Max(flatTreeViewInternal1.Font.Height + 2, value);
            if (value != flatTreeViewInternal1.ItemHeight)
                flatTreeViewInternal1.ItemHeight = value;
        }
    }

    [Category("Behavior")]
    public TreeNodeCollection Nodes => flatTreeViewInternal1.Nodes;

    [Category("Behavior")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public int SelectedImageIndex
    {
        get => flatTreeViewInternal1.SelectedImageIndex;
        set => flatTreeViewInternal1.SelectedImageIndex = value;
    }

    [Category("Behavior")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string? SelectedImageKey
    {
        get => flatTreeViewInternal1.SelectedImageKey;
        set => flatTreeViewInternal1.SelectedImageKey = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TreeNode? SelectedNode
    {
        get => flatTreeViewInternal1.SelectedNode;
        set => flatTreeViewInternal1.SelectedNode = value;
    }

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool ShowLines
    {
        get => flatTreeViewInternal1.ShowLines;
        set => flatTreeViewInternal1.ShowLines = value;
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public bool ShowNodeToolTips
    {
        get => flatTreeViewInternal1.ShowNodeToolTips;
        set => flatTreeViewInternal1.ShowNodeToolTips = value;
    }

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool ShowPlusMinus
    {
        get => flatTreeViewInternal1.ShowPlusMinus;
        set => flatTreeViewInternal1.ShowPlusMinus = value;
    }

    [DefaultValue(true)]
    public bool ShowRootLines
    {
        get => flatTreeViewInternal1.ShowRootLines;
        set => flatTreeViewInternal1.ShowRootLines = value;
    }

    [DefaultValue(false)]
    public bool Sorted
    {
        get => flatTreeViewInternal1.Sorted;
        set => flatTreeViewInternal1.Sorted = value;
    }

    /// <summary>
    /// Exposes the inner tree itself, for callers that need members not passed through here.
    /// </summary>
    [Browsable(false)]
    public TreeView TreeView => flatTreeViewInternal1;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IComparer? TreeViewNodeSorter
    {
        get => flatTreeViewInternal1.TreeViewNodeSorter;
        set => flatTreeViewInternal1.TreeViewNodeSorter = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TreeNode? TopNode
    {
        get => flatTreeViewInternal1.TopNode;
        set => flatTreeViewInternal1.TopNode = value;
    }

    #endregion Properties

    /// <summary>
    /// Raised from the TreeView_ handlers below with this control as sender. ItemDrag and the
    /// NodeMouse events differ: their handlers are attached directly to the inner tree and so
    /// receive it as sender.
    /// </summary>
    public event TreeViewEventHandler?         AfterCheck;
    public event TreeViewEventHandler?         AfterCollapse;
    public event TreeViewEventHandler?         AfterExpand;
    public event TreeViewEventHandler?         AfterSelect;
    /// <summary>
    /// Raised during drag-over so the host can narrow the allowed effect for a target; returning
    /// None limits the marker to above or below the node.
    /// </summary>
    public event DragNodeOverEventHandler?     AllowDropNode;
    public event TreeViewCancelEventHandler?   BeforeCheck;
    public event TreeViewCancelEventHandler?   BeforeCollapse;
    public event TreeViewCancelEventHandler?   BeforeExpand;
    public event TreeViewCancelEventHandler?   BeforeSelect;

    public event ItemDragEventHandler? ItemDrag
    {
        add => flatTreeViewInternal1.ItemDrag += value;
        remove => flatTreeViewInternal1.ItemDrag -= value;
    }

    public event TreeNodeMouseHoverEventHandler? NodeMouseHover
    {
        add => flatTreeViewInternal1.NodeMouseHover += value;
        remove => flatTreeViewInternal1.NodeMouseHover -= value;
    }

    public event TreeNodeMouseClickEventHandler? NodeMouseClick
    {
        add => flatTreeViewInternal1.NodeMouseClick += value;
        remove => flatTreeViewInternal1.NodeMouseClick -= value;
    }

    public event TreeNodeMouseClickEventHandler? NodeMouseDoubleClick
    {
        add => flatTreeViewInternal1.NodeMouseDoubleClick += value;
        remove => flatTreeViewInternal1.NodeMouseDoubleClick -= value;
    }

    /// <summary>
    /// Raised after every rearrangement drop, for both moves and copies; the args carry the placed
    /// node and whether it was a copy.
    /// </summary>
    public event EventHandler<NodeMovedEventArgs>? NodeMoved;

    protected override void OnPaint(PaintEventArgs e)
    {
        // Cleared first so the area between the frame and the inner tree takes the theme colour.
        e.Graphics.Clear(FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode));
        base.OnPaint(e);

        if (Border)
        {
            // Uses Width - 1 and Height - 1 because DrawRectangle includes the right and bottom
            // edges; at full size those edges would fall outside the client area.
            var rect = new Rectangle(0, 0, Width - 1, Height - 1);
            using var pen = new Pen(FlatOptions.Options.BorderColor);

            e.Graphics.DrawRectangle(pen, rect);
        }
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);

        // With a frame, the tree is inset 2 pixels on every side, so a 150 by 100 control holds a
        // 146 by 96 tree; without a frame, the tree fills the control.
        var border = Border ? 2 : 0;
        flatTreeViewInternal1.SuspendLayout();
        flatTreeViewInternal1.Left = border;
        flatTreeViewInternal1.Top  = border;
        border                    *= 2;
        flatTreeViewInternal1.Width  = Width - border;
        flatTreeViewInternal1.Height = Height - border;
        flatTreeViewInternal1.ResumeLayout();
        flatTreeViewInternal1.Refresh();
    }

    public void BeginUpdate() =>
        flatTreeViewInternal1.BeginUpdate();

    public void CollapseAll() =>
        flatTreeViewInternal1.CollapseAll();

    public void EndUpdate() =>
        flatTreeViewInternal1.EndUpdate();

    public void ExpandAll() =>
        flatTreeViewInternal1.ExpandAll();

    public TreeNode? GetNodeAt(Point pt) =>
        GetNodeAt(pt.X, pt.Y);

    public TreeNode? GetNodeAt(int x, int y)
    {
        // Points are shifted by one pixel when the control's BorderStyle is not None, then passed
        // to the inner tree.
        var offset = BorderStyle == BorderStyle.None ? 0 : 1;
        return flatTreeViewInternal1.GetNodeAt(x + offset, y + offset);
    }

    public int GetNodeCount(bool includeSubTrees) =>
        flatTreeViewInternal1.GetNodeCount(includeSubTrees);

    public TreeViewHitTestInfo HitTest(Point pt) =>
        HitTest(pt.X, pt.Y);

    public TreeViewHitTestInfo HitTest(int x, int y)
    {
        var offset = BorderStyle == BorderStyle.None ? 0 : 1;
        return flatTreeViewInternal1.HitTest(x + offset, y + offset);
    }

    public void Sort()
    {
        // Does nothing while Arrange is on, so the order produced by dragging stays as it is.
        if (!Arrange)
            flatTreeViewInternal1.Sort();
    }

    public override string? ToString() =>
        flatTreeViewInternal1.ToString();

    /// <summary>
    /// Attaches or detaches the six drag handlers as a set, according to _arrange.
    /// </summary>
    private void AssignArrangeEvents()
    {
        if (_arrange)
        {
            flatTreeViewInternal1.DragDrop      += RearrangeDragDrop;
            flatTreeViewInternal1.DragEnter     += RearrangeDragEnter;
            flatTreeViewInternal1.DragLeave     += RearrangeDragLeave;
            flatTreeViewInternal1.DragOver      += RearrangeDragOver;
            flatTreeViewInternal1.GiveFeedback  += RearrangeGiveFeedback;
            flatTreeViewInternal1.ItemDrag      += RearrangeItemDrag;
        }
        else
        {
            flatTreeViewInternal1.DragDrop      -= RearrangeDragDrop;
            flatTreeViewInternal1.DragEnter     -= RearrangeDragEnter;
            flatTreeViewInternal1.DragLeave     -= RearrangeDragLeave;
            flatTreeViewInternal1.DragOver      -= RearrangeDragOver;
            flatTreeViewInternal1.GiveFeedback  -= RearrangeGiveFeedback;
            flatTreeViewInternal1.ItemDrag      -= RearrangeItemDrag;
        }
    }

    private void RearrangeDragDrop(object? sender, DragEventArgs e)
    {
        // The drag image is hidden before the tree changes and repaints.
        DragHelper.ImageList_DragLeave(flatTreeViewInternal1.Handle);

        if (sender is not FlatTreeViewInternal || _dragNode is null)
            return;

        // Uses the target recorded by the last DragOver, not the node under the drop point, so the
        // drop lands where the marker was shown.
        var targetNode = _lastTarget;

        // A drop onto the dragged node itself or into its own subtree is refused, since the node
        // would become its own descendant.
        if (targetNode is not null && !_dragNode.Equals(targetNode) && !_dragNode.ContainsNode(targetNode))
        {
            if (e.Effect == DragDropEffects.Move)
            {
                MoveNode(_dragNode, targetNode, _lastSegment, false);
                flatTreeViewInternal1.SelectedNode = _dragNode;
            }
            else if (e.Effect == DragDropEffects.Copy)
            {
#pragma warning disable CS8600
#pragma warning disable CS8603
                // The clone is placed instead of the original, which stays where it was.
                var copiedNode = _dragNode.Clone() as TreeNode;
#pragma warning restore CS8603
#pragma warning restore CS8600

                MoveNode(copiedNode, targetNode, _lastSegment, true);
                flatTreeViewInternal1.SelectedNode = copiedNode;
            }

            // Expands the target after a drop onto it so the new child is visible.
            if (_lastSegment == DropSegment.On) targetNode.Expand();
        }

        flatTreeViewInternal1.Refresh();
    }

    private void MoveNode(TreeNode nodeToMove, TreeNode targetNode, DropSegment segment, bool isCopy)
    {
        // The sibling collection is taken before Remove, and targetNode.Index is read after it, so
        // the index already reflects the removal. Example: siblings A, B, C, dropping A below C.
        // After Remove, C has index 1 and is last of two, so A is appended, giving B, C, A.
        var collection = targetNode.Parent is null ? targetNode.TreeView!.Nodes : targetNode.Parent.Nodes;

        nodeToMove.Remove();

        switch (segment)
        {
            case DropSegment.Above:
                collection.Insert(targetNode.Index, nodeToMove);
                break;
            // On makes the moved node the target's last child.
            case DropSegment.On:
                targetNode.Nodes.Add(nodeToMove);
                break;
            // None, the segment before any DragOver has run, is treated as Below: the node is
            // appended when the target is the last sibling, otherwise inserted right after it.
            case DropSegment.None:
            case DropSegment.Below:
            default:
                if (targetNode.Index == collection.Count - 1)
                    collection.Add(nodeToMove);
                else
                    collection.Insert(targetNode.Index + 1, nodeToMove);
                break;
        }

        NodeMoved?.Invoke(this, new NodeMovedEventArgs(nodeToMove, isCopy));
    }

    private void RearrangeDragEnter(object? sender, DragEventArgs e)
    {
        // Accepts whatever effect the source allows; DragOver later sets it only to None, for
        // drags it rejects.
        e.Effect = e.AllowedEffect;

        // Shows the drag image over the tree, positioned relative to the tree's offset within this
        // control.
        DragHelper.ImageList_DragEnter(flatTreeViewInternal1.Handle,
                                       e.X - flatTreeViewInternal1.Left,
                                       e.Y - flatTreeViewInternal1.Top);
    }

    private void RearrangeDragOver(object? sender, DragEventArgs e)
    {
        // Drags with no recorded node, or whose node belongs to another tree, get no effect and no
        // marker.
        if (sender is not FlatTreeViewInternal treeViewSender || _dragNode is null ||
            !ReferenceEquals(_dragNode.TreeView, TreeView))
        {
            e.Effect = DragDropEffects.None;
            return;
        }

        // Screen coordinates are converted relative to this control for the drag image, and again
        // relative to the inner tree for hit testing.
        var clientPoint = PointToClient(new Point(e.X, e.Y));

        DragHelper.ImageList_DragMove(clientPoint.X - treeViewSender.Left, clientPoint.Y - treeViewSender.Top);

        var pt = treeViewSender.PointToClient(new Point(e.X, e.Y));

        // Auto-scroll applies near the top (pointer Y under the tree's Top plus 10) or within 10
        // pixels of the bottom. There, one line is scrolled at most every 250 ms, and the event
        // returns without drawing a marker. Between scroll steps, the event falls through to
        // normal targeting.
        if (pt.Y < treeViewSender.Top + 10)
        {
            if (OkToScroll())
            {
                WinApi.SendMessage(treeViewSender.Handle, WM_VSCROLL, SB_LINEUP, 0);
                return;
            }
        }
        else if (pt.Y + 10 > treeViewSender.Height && OkToScroll())
        {
            WinApi.SendMessage(treeViewSender.Handle, WM_VSCROLL, SB_LINEDOWN, 0);
            return;
        }

        var targetNode = treeViewSender.GetNodeAt(pt);

        // The effect allowed by the host only decides whether the On segment is offered; it is not
        // written back to e.Effect.
        var effect = OnAllowDropNode(targetNode, e.AllowedEffect);

        // The segment is computed before the fallback below, so empty space yields Below and the
        // marker appears under the fallback node.
        var segment = GetDropSegment(pt, targetNode, effect);

        targetNode ??= _lastNode;

        // Repainting only when the target or segment changes avoids flicker while the pointer
        // moves within one segment.
        if (ReferenceEquals(targetNode, _lastTarget) && segment == _lastSegment)
            return;

        _lastTarget  = targetNode;
        _lastSegment = segment;

        // The refresh erases the previous marker before the new one is drawn.
        flatTreeViewInternal1.Refresh();

        var markerIndent = GetMarkerIndent(targetNode!);

        // The marker's height is the node's top edge for Above, its vertical middle for On and its
        // bottom edge for Below; a node at Top 40 with Height 20 gets y = 40, 50 or 60.
        switch (segment)
        {
            case DropSegment.Above:
                DrawMoveMarker(markerIndent, targetNode!.Bounds.Top);
                break;
            case DropSegment.On:
                DrawMoveMarker(markerIndent, targetNode!.Bounds.Top + targetNode.Bounds.Height / 2);
                break;
            case DropSegment.Below:
            default:
                DrawMoveMarker(markerIndent, targetNode!.Bounds.Bottom);
                break;
        }
    }

    /// <summary>
    /// Computes the marker's x: Indent plus 6, plus the image width if an image list is set, plus
    /// the check-box width if shown, plus one Indent per ancestor. Example: Indent 19, 16-pixel
    /// images, no check boxes and a node two levels deep give 19 + 6 + 16 + 38 = 79.
    /// </summary>
    private int GetMarkerIndent(TreeNode node)
    {
        var indentX = flatTreeViewInternal1.Indent + 6;

        if (flatTreeViewInternal1.ImageList is not null)
            indentX += flatTreeViewInternal1.ImageList.ImageSize.Width;

        if (flatTreeViewInternal1.CheckBoxes) indentX += flatTreeViewInternal1.CheckBoxWidth;

        while (node.Parent is not null)
        {
            indentX += flatTreeViewInternal1.Indent;
            node    =  node.Parent;
        }

        return indentX;
    }

    /// <summary>
    /// Paints straight onto the tree outside its paint cycle, so the next repaint of the tree
    /// erases the marker; that is how the old marker gets cleared.
    /// </summary>
    private void DrawMoveMarker(int x, int y)
    {
        using var g     = flatTreeViewInternal1.CreateGraphics();
        using var brush = new SolidBrush(FocusColor);

        // A filled triangle with its tip at x - 4 pointing left and its flat side at x, spanning y
        // - 5 to y + 4.
        var arrow = new[]
        {
            new Point(x,     y + 4),
            new Point(x,     y + 4),
            new Point(x - 4, y),
            new Point(x - 4, y - 1),
            new Point(x,     y - 5)
        };

        // Refresh repaints synchronously, so it finishes before the fill and does not erase the
        // arrow.
        flatTreeViewInternal1.Refresh();
        g.FillPolygon(brush, arrow);
    }

    /// <summary>
    /// Splits the node's height by the pointer's relative offset. When drops into the node are
    /// allowed, the top 30% is Above, up to 70% is On and the rest is Below; with effect None, only
    /// the two halves count. Example: Top 40, Height 20 and pointer Y 47 give a ratio of 0.35,
    /// which is On normally and Above with None. No node gives Below.
    /// </summary>
    private static DropSegment GetDropSegment(Point point, TreeNode? targetNode, DragDropEffects allowedEffect)
    {
        if (targetNode is null)
            return DropSegment.Below;

        var ratio = (double) (point.Y - targetNode.Bounds.Top) / targetNode.Bounds.Height;

        if (allowedEffect == DragDropEffects.None)
            return ratio < 0.5 ? DropSegment.Above : DropSegment.Below;

        if (ratio < 0.3)
            return DropSegment.Above;

        if (ratio < 0.7)
            return DropSegment.On;

        return DropSegment.Below;
    }

    /// <summary>
    /// The 16 by 16 size is only the initial one; GetDragImage resizes the list to each node's
    /// image.
    /// </summary>
    private static ImageList InitializeDragImage() =>
        new()
        {
            ColorDepth       = ColorDepth.Depth32Bit,
            ImageSize        = new Size(16, 16),
            TransparentColor = Color.Transparent
        };

    /// <summary>
    /// Returns true, and restarts the timer, only when more than 250 ms have passed since the last
    /// true; holding the pointer at an edge therefore scrolls about four lines a second.
    /// </summary>
    private bool OkToScroll()
    {
        if (_scrollTimer.Elapsed.TotalMilliseconds > 250)
        {
            _scrollTimer.Restart();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns None when no drag is recorded, when the node comes from another tree, or when the
    /// target is the node or lies inside it. Otherwise the host's AllowDropNode handler may change
    /// the effect, and without a handler the allowed effect passes through unchanged. A null target
    /// is passed to the host as is.
    /// </summary>
    private DragDropEffects OnAllowDropNode(TreeNode? targetNode, DragDropEffects allowedEffect)
    {
        if (_dragNode is null || !ReferenceEquals(_dragNode.TreeView, flatTreeViewInternal1))
            return DragDropEffects.None;

        if (targetNode is not null)
        {
            if (_dragNode.Equals(targetNode) || _dragNode.ContainsNode(targetNode))
                return DragDropEffects.None;
        }

        if (AllowDropNode is not null)
        {
            var e = new DragNodeOverEventArgs(_dragNode, targetNode, allowedEffect);
            AllowDropNode(this, e);
            return e.AllowedEffect;
        }

        return allowedEffect;
    }

    /// <summary>
    /// Clears the marker and hides the drag image when the pointer leaves the tree.
    /// </summary>
    private void RearrangeDragLeave(object? sender, EventArgs e)
    {
        flatTreeViewInternal1.Refresh();
        DragHelper.ImageList_DragLeave(flatTreeViewInternal1.Handle);
    }

    private void RearrangeGiveFeedback(object? sender, GiveFeedbackEventArgs e)
    {
        if (sender is not TreeView t)
            return;

        // Moves use the plain arrow cursor, since the drag image already shows what is moving;
        // other effects keep the system drag cursors.
        if (e.Effect == DragDropEffects.Move)
        {
            e.UseDefaultCursors = false;
            t.Cursor            = Cursors.Default;
        }
        else
        {
            e.UseDefaultCursors = true;
        }
    }

    /// <summary>
    /// Starts a rearrangement drag from the inner tree's ItemDrag event.
    /// </summary>
    private void RearrangeItemDrag(object? sender, ItemDragEventArgs e)
    {
        if (e.Item is not TreeNode n)
            return;

        _dragNode = n;

        var treeView = _dragNode.TreeView;
        // Selects the dragged node and resets the last target and segment, so the first DragOver
        // always draws a marker.
        treeView.SelectedNode = _dragNode;
        _lastTarget           = null;
        _lastSegment          = DropSegment.None;
        _lastNode             = flatTreeViewInternal1.Nodes.LastVisibleNode();

        using var bitmap = GetDragImage(_dragNode);
        // The hotspot is the pointer's offset inside the node's bounds, so the image stays where
        // it was grabbed.
        var mousePos    = treeView.PointToClient(MousePosition);
        var hotspotX    = mousePos.X - _dragNode.Bounds.Left;
        var hotspotY    = mousePos.Y - _dragNode.Bounds.Top;
        var effect      = DragDropEffects.None;

        // The left button with exactly Ctrl held copies, and the left button alone moves. Ctrl
        // combined with another modifier counts as a move, and other buttons get None.
        if (e.Button == MouseButtons.Left && ModifierKeys == Keys.Control)
            effect = DragDropEffects.Copy;
        else if (e.Button == MouseButtons.Left)
            effect = DragDropEffects.Move;

        // Index 0 is the image GetDragImage just added; if the image drag cannot start, no drag
        // begins.
        var success = DragHelper.ImageList_BeginDrag(_imageListDrag!.Handle, 0, hotspotX, hotspotY);

        if (!success)
            return;

        // DoDragDrop blocks until the drop or cancel, and then the image drag is ended. The bitmap
        // is only the drag payload; the handlers use _dragNode instead.
        treeView.DoDragDrop(bitmap, effect);
        DragHelper.ImageList_EndDrag();
        _dragNode = null;
    }

    private Bitmap GetDragImage(TreeNode dragNode)
    {
        // Draws the node's image and text into a bitmap and makes it the only entry of the drag
        // image list.
        _imageListDrag ??= InitializeDragImage();

        var treeView = dragNode.TreeView;
        // The width is the node's width plus one Indent, capped at 250: a 100-pixel node gives
        // 119, and a 300-pixel one gives 250.
        var width    = Math.Min(250, dragNode.Bounds.Width + treeView.Indent);
        var bitmap   = new Bitmap(width, dragNode.Bounds.Height);
        // Clearing first keeps the list at one image, so index 0 is always the current node.
        _imageListDrag.Images.Clear();
        _imageListDrag.ImageSize = new Size(width, dragNode.Bounds.Height);

        using var g = Graphics.FromImage(bitmap);
        g.Clear(treeView.BackColor);

        var textStart = 0;

        // Draw the node's image
        if (treeView.ImageList is not null && treeView.ImageList.Images.Count > 0)
        {
            // Get the node's image
            var index = dragNode.SelectedImageIndex;

            // Check for invalid index
            if (index < 0 || index >= treeView.ImageList.Images.Count) index = 0;

            // When an image is drawn, the text starts one Indent to the right; otherwise it starts
            // at 0.
            g.DrawImage(treeView.ImageList.Images[index], 0, 0);
            textStart = treeView.Indent;
        }

        // Draw the node's text
        TextRenderer.DrawText(g, dragNode.Text, treeView.Font, new Point(textStart, 0), treeView.ForeColor, treeView.BackColor);
        // Because the list was resized above, the bitmap matches the list's image size exactly.
        _imageListDrag.Images.Add(bitmap);

        return bitmap;
    }

    /// <summary>
    /// These handlers re-raise the inner tree's events from this control. Tree events go through
    /// this control's events with itself as sender, and input events go through its On methods, so
    /// hosts can subscribe on the outer control.
    /// </summary>
    private void TreeView_AfterCheck(object? sender, TreeViewEventArgs e) =>
        AfterCheck?.Invoke(this, e);

    private void TreeView_AfterCollapse(object? sender, TreeViewEventArgs e) =>
        AfterCollapse?.Invoke(this, e);

    private void TreeView_AfterExpand(object? sender, TreeViewEventArgs e) =>
        AfterExpand?.Invoke(this, e);

    private void TreeView_AfterSelect(object? sender, TreeViewEventArgs e) =>
        AfterSelect?.Invoke(this, e);

    private void TreeView_BeforeCheck(object? sender, TreeViewCancelEventArgs e) =>
        BeforeCheck?.Invoke(this, e);

    private void TreeView_BeforeCollapse(object? sender, TreeViewCancelEventArgs e) =>
        BeforeCollapse?.Invoke(this, e);

    private void TreeView_BeforeExpand(object? sender, TreeViewCancelEventArgs e) =>
        BeforeExpand?.Invoke(this, e);

    private void TreeView_BeforeSelect(object? sender, TreeViewCancelEventArgs e) =>
        BeforeSelect?.Invoke(this, e);

    private void TreeView_Click(object? sender, EventArgs e) =>
        OnClick(e);

    private void TreeView_DoubleClick(object? sender, EventArgs e) =>
        OnDoubleClick(e);

    private void TreeView_Enter(object? sender, EventArgs e) =>
        OnEnter(e);

    private void TreeView_KeyDown(object? sender, KeyEventArgs e) =>    
        OnKeyDown(e);

    private void TreeView_KeyPress(object? sender, KeyPressEventArgs e) =>  
        OnKeyPress(e);

    private void TreeView_KeyUp(object? sender, KeyEventArgs e) =>  
        OnKeyUp(e);

    private void TreeView_Leave(object? sender, EventArgs e) =>  
        OnLeave(e);

    private void TreeView_MouseClick(object? sender, MouseEventArgs e) =>  
        OnMouseClick(e);

    private void TreeView_MouseDoubleClick(object? sender, MouseEventArgs e) =>  
        OnMouseDoubleClick(e);

    private void TreeView_MouseDown(object? sender, MouseEventArgs e) =>  
        OnMouseDown(e);

    private void TreeView_MouseEnter(object? sender, EventArgs e) =>  
        OnMouseEnter(e);

    private void TreeView_MouseHover(object? sender, EventArgs e) =>  
        OnMouseHover(e);

    private void TreeView_MouseLeave(object? sender, EventArgs e) =>  
        OnMouseLeave(e);

    private void TreeView_MouseMove(object? sender, MouseEventArgs e) =>
        OnMouseMove(e);

    private void TreeView_MouseUp(object? sender, MouseEventArgs e) =>
        OnMouseUp(e);

    private void TreeView_PreviewKeyDown(object? sender, PreviewKeyDownEventArgs e) =>
        OnPreviewKeyDown(e);

    protected override void Dispose(bool disposing)
    {
        // Components are disposed and the theme subscription removed only on explicit disposal.
        if (disposing && components is not null)
        {
            components.Dispose();
        }

        if (disposing)
        {
            FlatOptions.Options.Changed -= FlatCake_Changed;
            _imageListDrag?.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the inner tree docked to fill, with owner-drawn text, and attaches every re-raising
    /// handler above; the control itself gets a 1-pixel padding.
    /// </summary>
    private void InitializeComponent()
    {
        components           = new Container();
        flatTreeViewInternal1 = new FlatTreeViewInternal();
        SuspendLayout();

        flatTreeViewInternal1.Dock     = DockStyle.Fill;
        flatTreeViewInternal1.DrawMode = TreeViewDrawMode.OwnerDrawText;
        flatTreeViewInternal1.Location = new Point(1, 1);
        flatTreeViewInternal1.Name     = "flatTreeViewInternal1";
        flatTreeViewInternal1.Size     = new Size(148, 148);
        flatTreeViewInternal1.TabIndex = 0;

        flatTreeViewInternal1.AfterCheck        += TreeView_AfterCheck;
        flatTreeViewInternal1.AfterCollapse     += TreeView_AfterCollapse;
        flatTreeViewInternal1.AfterExpand       += TreeView_AfterExpand;
        flatTreeViewInternal1.AfterSelect       += TreeView_AfterSelect;
        flatTreeViewInternal1.BeforeCheck       += TreeView_BeforeCheck;
        flatTreeViewInternal1.BeforeCollapse    += TreeView_BeforeCollapse;
        flatTreeViewInternal1.BeforeExpand      += TreeView_BeforeExpand;
        flatTreeViewInternal1.BeforeSelect      += TreeView_BeforeSelect;
        flatTreeViewInternal1.Click             += TreeView_Click;
        flatTreeViewInternal1.DoubleClick       += TreeView_DoubleClick;
        flatTreeViewInternal1.Enter             += TreeView_Enter;
        flatTreeViewInternal1.KeyDown           += TreeView_KeyDown;
        flatTreeViewInternal1.KeyPress          += TreeView_KeyPress;
        flatTreeViewInternal1.KeyUp             += TreeView_KeyUp;
        flatTreeViewInternal1.Leave             += TreeView_Leave;
        flatTreeViewInternal1.MouseClick        += TreeView_MouseClick;
        flatTreeViewInternal1.MouseDoubleClick  += TreeView_MouseDoubleClick;
        flatTreeViewInternal1.MouseDown         += TreeView_MouseDown;
        flatTreeViewInternal1.MouseEnter        += TreeView_MouseEnter;
        flatTreeViewInternal1.MouseHover        += TreeView_MouseHover;
        flatTreeViewInternal1.MouseLeave        += TreeView_MouseLeave;
        flatTreeViewInternal1.MouseMove         += TreeView_MouseMove;
        flatTreeViewInternal1.MouseUp           += TreeView_MouseUp;
        flatTreeViewInternal1.PreviewKeyDown    += TreeView_PreviewKeyDown;

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode       = AutoScaleMode.Font;
        Controls.Add(flatTreeViewInternal1);
        Name               = "FlatTreeView";
        Padding            = new Padding(1);
        ResumeLayout(false);
    }
}
