/*
 * Carries the node being dragged, the node under the cursor and a drag effect to handlers of a
 * drag-over notification. The two nodes are fixed at construction. The effect stays writable, so a
 * handler can replace it and later readers of the same instance see the new value.
 */
using System;
using System.Windows.Forms;

namespace FlatCake.Controls;

/// <summary>
/// Drag node over event arguments.
/// </summary>
public class DragNodeOverEventArgs : EventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DragNodeOverEventArgs" /> class.
    /// </summary>
    /// <param name="draggedNode">The dragged node.</param>
    /// <param name="targetNode">The target node.</param>
    /// <param name="allowedEffect">The allowed effect.</param>
    public DragNodeOverEventArgs(TreeNode draggedNode, TreeNode targetNode, DragDropEffects allowedEffect)
    {
        DraggedNode = draggedNode;
        TargetNode = targetNode;
        AllowedEffect = allowedEffect;
    }

    /// <summary>
    /// Gets or sets the allowed effect.
    /// </summary>
    /// <value>The allowed effect.</value>
    public DragDropEffects AllowedEffect { get; set; }

    /// <summary>
    /// Gets the dragged node.
    /// </summary>
    /// <value>The dragged node.</value>
    public TreeNode DraggedNode { get; }

    /// <summary>
    /// Gets the target node.
    /// </summary>
    /// <value>The target node.</value>
    public TreeNode TargetNode { get; }
}
