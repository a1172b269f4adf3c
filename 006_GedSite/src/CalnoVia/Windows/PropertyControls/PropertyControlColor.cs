/*
 * Edits a CSS colour as text and adds a swatch at the right that shows the colour and opens the
 * colour editor. A colour picked there is written as lower-case "#rrggbb" and goes through the
 * same commit as typed text.
 */
using System.Drawing;
using System.Windows.Forms;
using CalnoVia.Colors;
using CalnoVia.Properties;
using FlatCake.Controls;

namespace CalnoVia.PropertyControls
{
    /// <summary>
    /// A CSS colour ("#336699", "333", a colour name): typed, or chosen in the colour editor that
    /// the swatch at the right opens.
    /// </summary>
    public class PropertyControlColor : PropertyControlText
    {
        private readonly ColorEditorButton _swatch;

        public PropertyControlColor(PropertiesContext propertiesContext, PropertyDefinition definition)
            : base(propertiesContext, definition)
        {
            _swatch = new ColorEditorButton { Dock = DockStyle.Right, Width = 32 };
            _swatch.Click += (sender, e) => ChooseColor();
            Editor.Controls.Add(_swatch);
        }

        public override string PropertyValue
        {
            get => base.PropertyValue;
            set
            {
                base.PropertyValue = value;
                // A value that is not a colour, the empty value included, gives the swatch the
                // control's back colour, so it looks blank.
                _swatch.ForeColor = GetColor(PropertyValue) ?? BackColor;
            }
        }

        /// <summary>
        /// An empty value is accepted. Any other value must read as a colour before the base checks
        /// (int type, validator) apply.
        /// </summary>
        protected override bool IsValid(string value) => (value.Length == 0 || GetColor(value) != null) && base.IsValid(value);

        private void ChooseColor()
        {
            // The editor opens on the current colour, or on black when there is none.
            using var form = new FormColorEditor { ColorHex = "#" + (GetColor(PropertyValue) ?? Color.Black).ToHex() };
            if (form.ShowDialog(this) == DialogResult.OK && GetColor(form.ColorHex) is Color color)
            {
                // Going through SetValueFromUser means the value is validated, stored and reported
                // just as if it had been typed.
                SetValueFromUser("#" + color.ToHex().ToLowerInvariant());
            }
        }

        private static Color? GetColor(string value)
        {
            Color color = CssColor.GetColor(value);
            // An empty Color stands for a value that CssColor could not read.
            return color.IsEmpty ? null : color;
        }
    }
}
