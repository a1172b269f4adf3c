/*
 * Extension helpers for walking a TreeView hierarchy. One checks ancestry by climbing parent
 * links. The other two find the bottom node of a collection by descending through last children,
 * one honouring expansion and one ignoring it.
 */
using System.Windows.Forms;

namespace FlatCake.Controls;

/// <summary>
/// Some TreeNode extensions.
/// </summary>
public static class TreeNodeExtensions
{
    /// <summary>
    /// Determines if a node is contained within this node.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="child">The node.</param>
    /// <returns>TRUE, if the node is contained within this node.</returns>
    public static bool ContainsNode(this TreeNode parent, TreeNode child)
    {
        // Climbs from child through each Parent link and stops at a root, so true means parent is
        // any ancestor, not only the direct one. A node never counts as containing itself, and
        // child must not be null.
        for (TreeNode? node = child; node.Parent is not null; node = node.Parent)
        {
            if (node.Parent == parent)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Gets the last visible node in a collection.
    /// </summary>
    /// <param name="nodes">The nodes collection.</param>
    /// <returns>The last visible node.</returns>
    public static TreeNode? LastVisibleNode(this TreeNodeCollection nodes)
    {
        if (nodes is null || nodes.Count == 0)
        {
            return null;
        }

        TreeNode node = nodes[nodes.Count - 1];
        // Descends into the last child while the current node is visible and has children. A
        // collapsed node's last child is not visible, so that node is returned; for example, a
        // collapsed last root A is returned even though it has children.
        while (node.Nodes is not null && node.Nodes.Count > 0 && node.IsVisible)
        {
            if (!node.Nodes[^1].IsVisible)
            {
                return node;
            }

            node = node.Nodes[node.Nodes.Count - 1];
        }

        return node;
    }

    /// <summary>
    /// Returns the last node in this collection or one of its sub-nodes.
    /// </summary>
    /// <param name="nodes">The nodes collection.</param>
    /// <returns>The last node.</returns>
    public static TreeNode? LastNode(this TreeNodeCollection nodes)
    {
        if (nodes is null || nodes.Count == 0)
        {
            return null;
        }

        TreeNode node = nodes[nodes.Count - 1];
        while (node.Nodes is not null && node.Nodes.Count > 0)
        {
            // Follows last children to the deepest level regardless of expansion; for roots A and
            // B, where B holds C and D and D holds E, the result is E.
            node = node.Nodes[node.Nodes.Count - 1];
        }

        return node;
    }
}
