/*
 * Lets the user pick an installed font family and a point size, previewing the choice on a sample
 * label whose font is also the result. The family list is filled once with each installed family
 * name, without repeats and sorted. Selecting a family or changing the size rebuilds the sample's
 * font with its current style. Setting CurrentFont selects the matching family, clamps the size
 * into the allowed range and then puts the given font itself on the sample.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CalnoVia.Genealogy.Forms
{
    /// <summary>
    /// Chooses a font family and a size between <see cref="MinimumFontSize"/> and
    /// <see cref="MaximumFontSize"/>, with a sample of the choice.
    /// </summary>
    public class FormFontDialog : Form
    {
        private const string kSampleText = "AaBbYyZz 0123456789";

        private readonly ListBox _listFamilies;
        private readonly NumericUpDown _numericSize;
        private readonly Label _labelSample;

        public FormFontDialog()
        {
            _listFamilies = new ListBox { Location = new Point(12, 12), Size = new Size(240, 220), IntegralHeight = false };
            // Distinct keeps each name once; Cast turns the names into the object array that
            // AddRange takes.
            _listFamilies.Items.AddRange(FontFamily.Families.Select(family => family.Name).Distinct().OrderBy(name => name).Cast<object>().ToArray());
            _listFamilies.SelectedIndexChanged += (sender, e) => ShowSample();
            // One decimal with half-point steps allows sizes such as 10, 10.5 and 11.
            _numericSize = new NumericUpDown { Location = new Point(264, 12), Size = new Size(80, 24), DecimalPlaces = 1, Increment = 0.5m };
            _numericSize.ValueChanged += (sender, e) => ShowSample();
            _labelSample = new Label { Location = new Point(12, 240), Size = new Size(332, 60), BorderStyle = BorderStyle.FixedSingle, Text = kSampleText };
            var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(164, 310), Size = new Size(88, 28) };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(256, 310), Size = new Size(88, 28) };

            ClientSize = new Size(356, 350);
            Text = "Font";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { _listFamilies, _numericSize, _labelSample, buttonOk, buttonCancel });
            // Narrows the up-down's default range to 1 through 72; raising the minimum also lifts
            // the value from 0 to 1.
            MinimumFontSize = 1;
            MaximumFontSize = 72;
        }

        public int MinimumFontSize
        {
            get => (int)_numericSize.Minimum;
            set => _numericSize.Minimum = value;
        }

        public int MaximumFontSize
        {
            get => (int)_numericSize.Maximum;
            set => _numericSize.Maximum = value;
        }

        /// <summary>The font chosen; setting it selects its family and size.</summary>
        public Font CurrentFont
        {
            get => _labelSample.Font;
            set
            {
                // Selecting the family and setting the size each fire ShowSample, which builds a
                // font from the list and the up-down.
                _listFamilies.SelectedItem = value.FontFamily.Name;
                // The clamp keeps Value inside the range, which would otherwise reject it: a
                // 96-point font with a maximum of 72 shows 72.
                _numericSize.Value = Math.Max(_numericSize.Minimum, Math.Min(_numericSize.Maximum, (decimal)value.SizeInPoints));
                // Set last, so it replaces the font that ShowSample built, and CurrentFont returns
                // exactly the font given.
                _labelSample.Font = value;
            }
        }

        private void ShowSample()
        {
            // Does nothing until a family is selected; the style is copied from the current
            // sample, so a bold font given through CurrentFont stays bold.
            if (_listFamilies.SelectedItem is string family)
            {
                _labelSample.Font = new Font(family, (float)_numericSize.Value, _labelSample.Font.Style);
            }
        }
    }
}
