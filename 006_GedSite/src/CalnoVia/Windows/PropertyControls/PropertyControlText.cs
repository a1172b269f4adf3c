using System;
using System.Globalization;
using System.Media;
using System.Windows.Forms;
using CalnoVia.Properties;
using FlatCake.Controls;

namespace CalnoVia.PropertyControls
{
    /// <summary>
    /// A value typed in a text box (text and int properties, and the base of the path and colour
    /// editors). The value is given when the box loses the focus, or a valid one when a command comes
    /// (<see cref="CommitValidValue"/>); an int that doesn't parse, or a value that the definition's
    /// validator (its handler, an <see cref="IPropertyValidator"/>) refuses, is put back.
    /// </summary>
    public class PropertyControlText : PropertyControl
    {
        private readonly IPropertyValidator _validator;
        private string _value = string.Empty;

        public PropertyControlText(PropertiesContext propertiesContext, PropertyDefinition definition)
            : base(propertiesContext, definition, 26)
        {
            // The row takes the height that the text box takes from the text font.
            TextBox = new FlatTextBox { Dock = DockStyle.Top };
            TextBox.Leave += (sender, e) => Commit();
            TextBox.SizeChanged += (sender, e) => SetRowHeight(Editor, TextBox.Height);
            Editor.Controls.Add(TextBox);
            SetRowHeight(Editor, TextBox.Height);
            if (definition.Handler.Length > 0)
            {
                _validator = propertiesContext.Definitions.CreateHandler(definition.Handler) as IPropertyValidator;
            }
        }

        public override string PropertyValue
        {
            get => _value;
            set
            {
                _value = value ?? string.Empty;
                TextBox.Text = _value;
            }
        }

        protected FlatTextBox TextBox { get; }

        /// <summary>Adds a button at the right of the text box.</summary>
        protected FlatButton AddButton(string text, EventHandler click)
        {
            var button = new FlatButton { Text = text, Dock = DockStyle.Right, Width = 32 };
            button.Click += click;
            Editor.Controls.Add(button);
            return button;
        }

        /// <summary>Gives the value (as if typed) and reports it.</summary>
        protected internal void SetValueFromUser(string value)
        {
            TextBox.Text = value;
            Commit();
        }

        /// <summary>Gives the value being typed if it is valid (a refused one is put back when the box is left).</summary>
        public void CommitValidValue()
        {
            if (IsValid(TextBox.Text))
            {
                Commit();
            }
        }

        protected virtual bool IsValid(string value)
        {
            if (Definition.Type == "int" && !int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
            {
                return false;
            }
            return _validator == null || _validator.IsValid(value);
        }

        private void Commit()
        {
            string text = TextBox.Text;
            if (text == _value)
            {
                return;
            }

            if (!IsValid(text))
            {
                // Off Windows the runtime's player spins a thread for good where there is no sound device.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    SystemSounds.Beep.Play();
                }
                TextBox.Text = _value;
                return;
            }

            PropertyValue = text;
            OnPropertyValueChanged();
        }
    }
}
