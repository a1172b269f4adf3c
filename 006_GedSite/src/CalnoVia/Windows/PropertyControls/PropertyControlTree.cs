/*
 * Shows a list property as a check-box tree built from the list element in the properties file,
 * with each node's Tag holding its item element. The buttons, double-clicks and check boxes change
 * that XML directly. Every change then goes through ListChanged, which marks the file changed,
 * rebuilds the tree with the affected item selected, and reports the change. The tree is rebuilt
 * from the file whenever PropertyValue is set, so the setter's value itself is not used. A
 * _showing flag keeps the rebuild's own check changes from being written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CalnoVia.Properties;
using FlatCake.Controls;

namespace CalnoVia.PropertyControls
{
    /// <summary>
    /// A list property: its items (the &lt;p k="item-group"&gt; children of the list's element) as a
    /// tree, an item's own lists as its branches. The check box is the item's item.enabled, the text
    /// its item.title, or the key the definition's title attribute names (else its name, the group's "name" key, else the name of its group). Items are added, edited (in a
    /// <see cref="FormPropertyEditor"/>), removed and moved with the buttons; the item groups that
    /// the list may hold are the definition's items attribute, else the kinds it already holds.
    /// </summary>
    public class PropertyControlTree : PropertyControl
    {
        private const string kEnabled = "item.enabled";
        private const string kTitle = "item.title";

        private readonly FlatTreeView _tree;
        private readonly FlowLayoutPanel _buttons;
        /// <summary>
        /// Set while ShowItems builds nodes, so that AfterCheck ignores the Checked values it
        /// assigns.
        /// </summary>
        private bool _showing;

        public PropertyControlTree(PropertiesContext propertiesContext, PropertyDefinition definition)
            : base(propertiesContext, definition, 220)
        {
            _tree = new FlatTreeView { Dock = DockStyle.Fill, CheckBoxes = true };
            _tree.AfterCheck += Tree_AfterCheck;
            _tree.NodeMouseDoubleClick += (sender, e) => EditItem(e.Node);
            // The buttons row is added after the tree, so that with docking it sits at the top and
            // the tree fills the rest.
            _buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30, WrapContents = false };
            AddButton("+", AddButton_Click);
            AddButton("...", (sender, e) => EditItem(_tree.SelectedNode));
            AddButton("-", (sender, e) => RemoveItem(_tree.SelectedNode));
            AddButton("\u2191", (sender, e) => MoveItem(_tree.SelectedNode, -1));
            AddButton("\u2193", (sender, e) => MoveItem(_tree.SelectedNode, 1));
            Editor.Controls.Add(_tree);
            Editor.Controls.Add(_buttons);
        }

        /// <summary>Whether an item shows its values as a tool tip (a preference).</summary>
        public static bool ShowListItemToolTips { get; set; } = true;

        /// <summary>The list's own value; setting it shows the items anew.</summary>
        public override string PropertyValue
        {
            // Reads straight from the file under the context's parent element rather than holding
            // a copy.
            get => PropertiesContext.File.GetValueString(PropertiesContext.ParentElement, Key);
            set => ShowItems(null);
        }

        /// <summary>
        /// Null when the file has no element for this list yet.
        /// </summary>
        private XmlElement ListElement => PropertiesContext.File.GetValueElement(PropertiesContext.ParentElement, Key);

        /// <summary>Adds an item of the group <paramref name="groupKey"/>, edited first in its window.</summary>
        public void AddItem(string groupKey)
        {
            // The editor returns null when cancelled, and then nothing changes.
            if (FormPropertyEditor.EditItem(this, PropertiesContext, Key, null, groupKey) is XmlElement item)
            {
                ListChanged(item);
            }
        }

        private void AddButton(string text, EventHandler click)
        {
            var button = new FlatButton { Text = text, Width = 32, Height = 26, Margin = new Padding(0, 0, 4, 0) };
            button.Click += click;
            _buttons.Controls.Add(button);
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            var kinds = GetItemGroups();
            // A single group adds at once. Otherwise a menu below the button offers each group by
            // its display name, and with no groups that menu is empty.
            if (kinds.Count == 1)
            {
                AddItem(kinds[0]);
                return;
            }

            var menu = new ContextMenuStrip();
            foreach (string kind in kinds)
            {
                menu.Items.Add(PropertiesContext.GetName(kind), null, (s, a) => AddItem(kind));
            }
            var button = (Control)sender;
            menu.Show(button, 0, button.Height);
        }

        private List<string> GetItemGroups()
        {
            // The items attribute lists group keys separated by spaces, for example "link page"
            // gives two groups.
            var kinds = Definition.GetAttribute("items").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (kinds.Count == 0 && ListElement != null)
            {
                // Without the attribute, the list offers the distinct k values of the items it
                // already holds, in first-seen order.
                kinds = ListElement.SelectNodes("p").Cast<XmlElement>().Select(item => item.GetAttribute("k")).Distinct().ToList();
            }
            return kinds;
        }

        private void EditItem(TreeNode node)
        {
            // The list key passed to the editor is the k of the item's parent element, which may
            // be a nested list rather than this property.
            if (node?.Tag is XmlElement item
                && FormPropertyEditor.EditItem(this, PropertiesContext, ((XmlElement)item.ParentNode).GetAttribute("k"), item, item.GetAttribute("k")) is XmlElement edited)
            {
                ListChanged(edited);
            }
        }

        private void RemoveItem(TreeNode node)
        {
            if (node?.Tag is XmlElement item)
            {
                // The item is removed from whichever list holds it, nested lists included.
                item.ParentNode.RemoveChild(item);
                ListChanged(null);
            }
        }

        private void MoveItem(TreeNode node, int direction)
        {
            if (node?.Tag is not XmlElement item)
            {
                return;
            }

            var parent = item.ParentNode;
            // An item swaps only with a neighbouring element. At either end, or next to a
            // non-element node such as a comment, it stays put and nothing is reported.
            if (direction < 0 && item.PreviousSibling is XmlElement previous)
            {
                parent.InsertBefore(item, previous);
            }
            else if (direction > 0 && item.NextSibling is XmlElement next)
            {
                parent.InsertAfter(item, next);
            }
            else
            {
                return;
            }
            ListChanged(item);
        }

        private void Tree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // A user's check writes "1" or "0" to the item's item.enabled value.
            if (!_showing && e.Node.Tag is XmlElement item)
            {
                PropertiesContext.File.SetPropertyValue(item, kEnabled, e.Node.Checked ? "1" : "0");
                ListChanged(item);
            }
        }

        private void ListChanged(XmlElement selected)
        {
            // The order matters: the file is marked changed first, then the tree is rebuilt to
            // show the new XML, and only then are the handlers told.
            PropertiesContext.File.Changed = true;
            ShowItems(selected);
            OnPropertyValueChanged();
        }

        private void ShowItems(XmlElement selected)
        {
            // BeginUpdate and EndUpdate stop the tree from redrawing for each node while it is
            // cleared and refilled.
            _showing = true;
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            // The preference is read on each rebuild, so a change to it shows on the next one.
            _tree.ShowNodeToolTips = ShowListItemToolTips;
            if (ListElement is XmlElement list)
            {
                AddNodes(_tree.Nodes, list, selected);
            }
            _tree.ExpandAll();
            _tree.EndUpdate();
            _showing = false;
        }

        private void AddNodes(TreeNodeCollection nodes, XmlElement list, XmlElement selected)
        {
            var definitions = PropertiesContext.Definitions;
            foreach (XmlElement item in list.SelectNodes("p"))
            {
                // The title comes from the key named by the title attribute, else from item.title.
                string title = PropertiesContext.File.GetValueString(item, Definition.GetAttribute("title") is { Length: > 0 } titleKey ? titleKey : kTitle);
                // A title of "0" counts as none. The item's "<group>.name" value comes next, and
                // failing that, the group's display name.
                if (title.Length == 0 || title == "0")
                {
                    title = PropertiesContext.File.GetValueString(item, item.GetAttribute("k") + ".name");
                }
                var node = new TreeNode(title.Length > 0 ? title : PropertiesContext.GetName(item.GetAttribute("k")))
                {
                    Tag = item,
                    Checked = PropertiesContext.File.GetEnabled(item),
                    ToolTipText = ShowListItemToolTips ? GetToolTip(item) : string.Empty
                };
                nodes.Add(node);
                // The selection matches by element reference, so it survives the rebuild as long
                // as the same XmlElement is still in the file.
                if (item == selected)
                {
                    _tree.SelectedNode = node;
                }

                // The item's own lists: children whose children are items of a group.
                foreach (XmlElement child in item.SelectNodes("p[p]"))
                {
                    // Only children holding at least one item of a defined group become branches;
                    // other nested values stay hidden. The recursion passes the same selection
                    // down.
                    if (child.SelectNodes("p").Cast<XmlElement>().Any(e => definitions.GetGroup(e.GetAttribute("k")) != null))
                    {
                        AddNodes(node.Nodes, child, selected);
                    }
                }
            }
        }

        private string GetToolTip(XmlElement item)
        {
            var text = new StringBuilder(PropertiesContext.GetName(item.GetAttribute("k")));
            // Only values with a non-empty v attribute are listed, at most 12, each on its own
            // line as "name: value" under the group's name.
            foreach (XmlElement value in item.SelectNodes("p[@v and string-length(@v) != 0]").Cast<XmlElement>().Take(12))
            {
                text.AppendLine().Append(PropertiesContext.GetName(value.GetAttribute("k"))).Append(": ").Append(value.GetAttribute("v"));
            }
            return text.ToString();
        }
    }
}
