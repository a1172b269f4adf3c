/*
 * Edits a yes/no property with one check box that carries the property's name in place of the
 * label row. Checked reads as "1" and unchecked as "0".
 */
using System.Windows.Forms;
using CalnoVia.Properties;
using FlatCake.Controls;

namespace CalnoVia.PropertyControls
{
    /// <summary>A yes/no property ("1" or "0"): a check box that carries the name.</summary>
    public class PropertyControlBool : PropertyControl
    {
        private readonly FlatCheckBox _checkBox;
        private bool _showing;

        public PropertyControlBool(PropertiesContext propertiesContext, PropertyDefinition definition)
            : base(propertiesContext, definition, 24)
        {
            Label.Visible = false;
            // The base constructor counted the label row in the height; with that row hidden, its
            // height comes off, leaving the 24-pixel box row and the padding.
            Height -= Label.Height;
            _checkBox = new FlatCheckBox { Dock = DockStyle.Fill, Text = Label.Text };
            _checkBox.CheckedChanged += (sender, e) =>
            {
                // Only the user's clicks report a change, because the setter raises this flag
                // while it shows a value.
                if (!_showing)
                {
                    OnPropertyValueChanged();
                }
            };
            Editor.Controls.Add(_checkBox);
        }

        public override string PropertyValue
        {
            get => _checkBox.Checked ? "1" : "0";
            set
            {
                _showing = true;
                // Both "1" and "true" in any case show as checked, and anything else unchecks, so
                // "True" reads back as "1".
                _checkBox.Checked = value == "1" || "true".Equals(value, System.StringComparison.OrdinalIgnoreCase);
                _showing = false;
            }
        }

        public override void RefreshName()
        {
            base.RefreshName();
            // The base constructor calls this before the check box field is assigned.
            if (_checkBox != null)
            {
                _checkBox.Text = Label.Text;
            }
        }
    }
}
