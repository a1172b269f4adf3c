/*
 * Immutable event data that reports a node after it has been moved or copied, with a flag that
 * tells the two cases apart; both values are set once in the constructor.
 */
using System;
using System.Windows.Forms;

namespace FlatCake.Controls;

/// <summary>
/// Event that gets fired after a node has been moved or copied.
/// </summary>
public class NodeMovedEventArgs : EventArgs
{
    /// <summary>
    /// Event that gets fired after a node has been moved or copied.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="isCopy">TRUE, if copy; otherwise FALSE.</param>
    public NodeMovedEventArgs(TreeNode node, bool isCopy)
    {
        Node = node;
        IsCopy = isCopy;
    }

    /// <summary>
    /// Gets the node.
    /// </summary>
    /// <value>The node.</value>
    public TreeNode Node { get; }

    /// <summary>
    /// Gets a value indicating whether the item was copied.
    /// </summary>
    /// <value><c>true</c> if this instance is copy; otherwise, <c>false</c>.</value>
    public bool IsCopy { get; }
}
