using System;
using System.Windows.Forms;
using CalnoVia.Properties;
using PropertyValueChangedEventArgs = CalnoVia.Properties.PropertyValueChangedEventArgs;
using FlatCake;
using FlatCake.Controls;

namespace CalnoVia.PropertyControls
{
    /// <summary>
    /// The editor of one property in the properties panel: its name above, its value below. The
    /// kind of editor follows the definition's type (<see cref="Create"/>). A value the user gives
    /// is reported by <see cref="PropertyValueChanged"/>; setting <see cref="PropertyValue"/> only shows it.
    /// </summary>
    public abstract class PropertyControl : UserControl
    {
        private static PropertyControl _focused;

        protected PropertyControl(PropertiesContext propertiesContext, PropertyDefinition definition, int editorHeight)
        {
            PropertiesContext = propertiesContext;
            Definition = definition;
            Dock = DockStyle.Top;
            Padding = new Padding(6, 4, 12, 4);
            Label = new FlatLabel { Dock = DockStyle.Top, Height = LabelHeight, AutoEllipsis = true };
            Editor = new Panel { Dock = DockStyle.Top, Height = editorHeight };
            Controls.Add(Editor);
            Controls.Add(Label);
            Height = Label.Height + editorHeight + Padding.Vertical;
            RefreshName();
            FlatOptions.Options.Changed += FlatOptions_Changed;
        }

        public event EventHandler<PropertyValueChangedEventArgs> PropertyValueChanged;

        public PropertiesContext PropertiesContext { get; }

        public PropertyDefinition Definition { get; }

        public string Key => Definition.Key;

        /// <summary>The value shown; setting it does not report a change.</summary>
        public abstract string PropertyValue { get; set; }

        public bool CanRestoreDefault => Enabled && PropertyValue != Definition.DefaultValue;

        protected Label Label { get; }

        /// <summary>The row that holds the editing controls.</summary>
        protected Panel Editor { get; }

        /// <summary>The height of the name's row, which follows the label font.</summary>
        private static int LabelHeight => Math.Max(20, FlatOptions.Options.LabelFont.Height + 4);

        /// <summary>The editor that holds the focus (or held it last), else null.</summary>
        public static PropertyControl GetPropertyControl() => _focused != null && !_focused.IsDisposed ? _focused : null;

        /// <summary>Makes the editor of the definition's type.</summary>
        public static PropertyControl Create(PropertiesContext propertiesContext, PropertyDefinition definition)
        {
            if (definition is PropertyDefinitionButton button)
            {
                return new PropertyControlButton(propertiesContext, button);
            }
            if (definition is PropertyDefinitionEnum || definition.GetAttribute("source").Length > 0)
            {
                return new PropertyControlEnum(propertiesContext, definition);
            }
            switch (definition.Type)
            {
                case "bool":
                    return new PropertyControlBool(propertiesContext, definition);
                case "color":
                    return new PropertyControlColor(propertiesContext, definition);
                case "file":
                case "folder":
                    return (" " + definition.Class + " ").Contains(" image ")
                        ? new PropertyControlImage(propertiesContext, definition)
                        : new PropertyControlPath(propertiesContext, definition);
                case "list":
                    return new PropertyControlTree(propertiesContext, definition);
                default:
                    return new PropertyControlText(propertiesContext, definition);
            }
        }

        public void RestoreDefaultValue()
        {
            PropertyValue = Definition.DefaultValue;
            OnPropertyValueChanged();
        }

        /// <summary>Shows the name in the interface's language.</summary>
        public virtual void RefreshName()
        {
            Label.Text = PropertiesContext.GetName(Key);
        }

        /// <summary>Reports the value shown as the property's new value; a handler may change it.</summary>
        protected void OnPropertyValueChanged()
        {
            var e = new PropertyValueChangedEventArgs(new PropertyValue(Key, PropertyValue));
            PropertyValueChanged?.Invoke(this, e);
            if (e.PropertyValue.Value != PropertyValue)
            {
                PropertyValue = e.PropertyValue.Value;
            }
        }

        /// <summary>Gives a row (the name's, the editing controls') a new height, and the editor with it.</summary>
        protected void SetRowHeight(Control row, int height)
        {
            Height += height - row.Height;
            row.Height = height;
        }

        private void FlatOptions_Changed(object sender, EventArgs e)
        {
            if (Label.Visible)
            {
                SetRowHeight(Label, LabelHeight);
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            _focused = this;
            base.OnEnter(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (_focused == this)
            {
                _focused = null;
            }
            FlatOptions.Options.Changed -= FlatOptions_Changed;
            base.Dispose(disposing);
        }
    }
}
