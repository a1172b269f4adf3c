using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CalnoVia.PropertyControls;
using FlatCake.Controls;

namespace CalnoVia.Properties
{
    /// <summary>
    /// The properties panel: at the left the groups of <see cref="PropertiesContext.DefinitionsGroupKey"/>
    /// as a tree, at the right the editors of the group chosen, showing the values of
    /// <see cref="PropertiesContext.ParentElement"/> (the project file's root, or the item edited).
    /// A value given in an editor is reported by <see cref="PropertyValueChanged"/> (whose handlers may
    /// change it) and then stored through <see cref="PropertyFile.SetPropertyValue(System.Xml.XmlElement, string, string)"/>.
    /// </summary>
    public class PropertiesControl : SplitContainer
    {
        private readonly PropertiesContext _pc;
        private readonly FlatTreeView _tree;
        private readonly Panel _editors;
        private readonly Dictionary<string, PropertyControl> _controls = new Dictionary<string, PropertyControl>();
        private string _rootKey;
        private Dictionary<string, List<PropertyDefinition>> _keyGroups;

        public PropertiesControl(PropertiesContext propertiesContext)
        {
            _pc = propertiesContext;
            _pc.PropertiesControl = this;
            Dock = DockStyle.Fill;
            Size = new System.Drawing.Size(900, 600);
            SplitterDistance = 220;
            _tree = new FlatTreeView { Dock = DockStyle.Fill };
            _tree.AfterSelect += (sender, e) => ShowGroup(e.Node?.Tag as string);
            Panel1.Controls.Add(_tree);
            _editors = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            Panel2.Controls.Add(_editors);
            // Mono gives the wheel to the focused control: turned over the editors, it scrolls them.
            _tree.MouseWheel += (sender, e) =>
            {
                if (_editors.ClientRectangle.Contains(_editors.PointToClient(MousePosition)))
                {
                    _editors.AutoScrollPosition = new System.Drawing.Point(0, -_editors.AutoScrollPosition.Y - e.Delta);
                }
            };
        }

        /// <summary>A value was given in an editor; the file gets it (as the handlers leave it) after the event.</summary>
        public event EventHandler<PropertyValueChangedEventArgs> PropertyValueChanged;

        /// <summary>The editor in use or a value changed: what the Edit menu offers may have changed.</summary>
        public event EventHandler EditStateChanged;

        /// <summary>Makes the panel of the context, fills the form with it, and makes it the context's panel.</summary>
        public static PropertiesControl AddPropertiesControl(Form form, PropertiesContext propertiesContext)
        {
            var control = new PropertiesControl(propertiesContext);
            form.Controls.Add(control);
            control.BringToFront();
            return control;
        }

        /// <summary>Shows the groups of the context's group key (the key itself when it holds properties) and chooses the first.</summary>
        public void AddGroups()
        {
            _rootKey = _pc.DefinitionsGroupKey;
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            var root = _pc.Definitions.GetGroup(_rootKey);
            if (root != null)
            {
                if (root.Properties.Values.Any(p => p is not PropertyDefinitionGroup))
                {
                    AddGroupNode(_tree.Nodes, root);
                }
                else
                {
                    foreach (var group in root.Properties.Values.OfType<PropertyDefinitionGroup>())
                    {
                        AddGroupNode(_tree.Nodes, group);
                    }
                }
            }
            _tree.ExpandAll();
            _tree.EndUpdate();
            _tree.SelectedNode = _tree.Nodes.Count > 0 ? _tree.Nodes[0] : null;
        }

        /// <summary>Shows groups of the given properties (of a file outside the definitions' groups).</summary>
        internal void AddGroups(Dictionary<string, List<PropertyDefinition>> groups)
        {
            _keyGroups = groups;
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            foreach (string key in groups.Keys)
            {
                _tree.Nodes.Add(key, _pc.GetName(key)).Tag = key;
            }
            _tree.EndUpdate();
            _tree.SelectedNode = _tree.Nodes.Count > 0 ? _tree.Nodes[0] : null;
        }

        /// <summary>Shows the names (and the reading direction) of the interface's language.</summary>
        public void RefreshUserInterface(string language)
        {
            try
            {
                RightToLeft = CultureInfo.GetCultureInfo(language).TextInfo.IsRightToLeft ? RightToLeft.Yes : RightToLeft.No;
            }
            catch (CultureNotFoundException)
            {
                RightToLeft = RightToLeft.No;
            }
            RefreshNodeNames(_tree.Nodes);
            foreach (var control in _controls.Values)
            {
                control.RefreshName();
            }
        }

        /// <summary>Shows the group chosen anew, with the values of the file.</summary>
        public void RefreshGroup()
        {
            ShowGroup(_tree.SelectedNode?.Tag as string);
        }

        /// <summary>The editor of the key in the group shown, else null.</summary>
        public PropertyControl GetControlByKey(string key)
        {
            return _controls.TryGetValue(key, out var control) ? control : null;
        }

        /// <summary>Gives the property a value as if it had been given in its editor (which shows it, if the group shown has it).</summary>
        public void SetPropertyValue(string key, string value)
        {
            var e = new PropertyValueChangedEventArgs(new PropertyValue(key, value));
            StoreValue(this, e);
            if (GetControlByKey(key) is PropertyControl control)
            {
                control.PropertyValue = e.PropertyValue.Value;
            }
        }

        /// <summary>The value in the editor of the key, else the file's.</summary>
        public string GetValueString(string key)
        {
            return GetControlByKey(key)?.PropertyValue ?? _pc.File.GetValueString(_pc.ParentElement, key);
        }

        public bool GetValueBoolean(string key)
        {
            string value = GetValueString(key);
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        private void AddGroupNode(TreeNodeCollection nodes, PropertyDefinitionGroup group)
        {
            var node = nodes.Add(group.Key, _pc.GetName(group.Key));
            node.Tag = group.Key;
            foreach (var child in group.Properties.Values.OfType<PropertyDefinitionGroup>())
            {
                AddGroupNode(node.Nodes, child);
            }
        }

        private void RefreshNodeNames(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                node.Text = _pc.GetName((string)node.Tag);
                RefreshNodeNames(node.Nodes);
            }
        }

        private void ShowGroup(string groupKey)
        {
            _editors.SuspendLayout();
            foreach (var control in _controls.Values)
            {
                control.Dispose();
            }
            _controls.Clear();
            _editors.Controls.Clear();

            IEnumerable<PropertyDefinition> members = null;
            if (groupKey != null && _keyGroups != null && _keyGroups.TryGetValue(groupKey, out var list))
            {
                members = list;
            }
            else if (groupKey != null && _pc.Definitions.GetGroup(groupKey) is PropertyDefinitionGroup group)
            {
                members = group.Properties.Values.Where(p => p is not PropertyDefinitionGroup);
            }
            if (members != null)
            {
                _pc.DefinitionsGroupKey = groupKey;
                foreach (var definition in members)
                {
                    var control = PropertyControl.Create(_pc, definition);
                    control.PropertyValue = _pc.File.GetValueString(_pc.ParentElement, definition.Key);
                    control.Enabled = !_pc.IsResourceInUse(definition.Key);
                    control.PropertyValueChanged += StoreValue;
                    // Raised once the focus has reached the editor's own box, which the Edit menu acts on.
                    control.Enter += (sender, e) => BeginInvoke(new Action(() => EditStateChanged?.Invoke(this, EventArgs.Empty)));
                    // Added in reverse below: the tab runs down the rows in the group's order.
                    control.TabIndex = _controls.Count;
                    _controls[definition.Key] = control;
                }
                // Docked to the top, the last added stands highest.
                foreach (var control in _controls.Values.Reverse())
                {
                    _editors.Controls.Add(control);
                }
            }
            _editors.ResumeLayout();
            // Mono works out the scroll range only in a layout of its own.
            _editors.PerformLayout();
            EditStateChanged?.Invoke(this, EventArgs.Empty);
        }

        private void StoreValue(object sender, PropertyValueChangedEventArgs e)
        {
            PropertyValueChanged?.Invoke(sender, e);
            _pc.File.SetPropertyValue(_pc.ParentElement, e.PropertyValue.Key, e.PropertyValue.Value);
            EditStateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
