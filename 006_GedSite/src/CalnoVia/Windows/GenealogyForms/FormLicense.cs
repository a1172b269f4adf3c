/*
 * Registration window: an explanation, boxes for first name, last name and key, and buttons to
 * register or to continue without. InitializeForm must run first: it keeps the ContactInformation
 * object and copies its fields into the boxes. Register trims the three entries, writes them back
 * into that same object and calls its Save. The button's OK result then closes the window, and the
 * caller decides what the stored key is worth. Continue Unregistered or Esc closes with Cancel and
 * writes nothing here.
 */
using System.Drawing;
using System.Windows.Forms;
using CalnoVia.Properties;
using CalnoVia.PropertyControls;
using CalnoVia.Utility;

namespace CalnoVia.Genealogy.Forms
{
    /// <summary>
    /// Shown while the program is not registered: it says what an unregistered copy does, and
    /// takes the user's name and a registration key, which Register stores for the caller to
    /// check. Cancel goes on unregistered.
    /// </summary>
    public class FormLicense : Form
    {
        private readonly Label _labelInformation;
        private readonly TextBox _textFirstName;
        private readonly TextBox _textLastName;
        private readonly TextBox _textKey;
        /// <summary>
        /// The object given to InitializeForm; the Register click writes into it, so it must be set
        /// before that click.
        /// </summary>
        private ContactInformation _information;

        public FormLicense()
        {
            _labelInformation = new Label { Location = new Point(12, 12), Size = new Size(416, 52) };
            _textFirstName = new TextBox { Location = new Point(136, 72), Size = new Size(292, 24) };
            _textLastName = new TextBox { Location = new Point(136, 104), Size = new Size(292, 24) };
            _textKey = new TextBox { Location = new Point(136, 136), Size = new Size(292, 24) };
            // The Click handler runs before ShowDialog returns OK, so the caller finds the entries
            // already saved.
            var buttonOk = new Button { Text = "&Register", DialogResult = DialogResult.OK, Location = new Point(180, 176), Size = new Size(88, 28) };
            var buttonCancel = new Button { Text = "Continue &Unregistered", DialogResult = DialogResult.Cancel, Location = new Point(272, 176), Size = new Size(156, 28) };
            buttonOk.Click += ButtonRegister_Click;

            ClientSize = new Size(440, 216);
            Text = ApplicationInformation.ApplicationName + " Registration";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            // Each label's top matches its text box (72, 104, 136); labels span x 12 to 132 and
            // boxes start at 136.
            Controls.AddRange(new Control[]
            {
                _labelInformation, NewLabel("First name:", 72), _textFirstName, NewLabel("Last name:", 104), _textLastName,
                NewLabel("Registration key:", 136), _textKey, buttonOk, buttonCancel
            });
        }

        /// <summary>Shows the registration the program holds.</summary>
        public void InitializeForm(PropertiesContext propertiesContext, ContactInformation information)
        {
            _information = information;
            _labelInformation.Text = "This copy of " + ApplicationInformation.ApplicationName
                + " is not registered. Unregistered, a book holds only the first ten people of the data file.";
            _textFirstName.Text = information.FirstName;
            _textLastName.Text = information.LastName;
            // The key box shows the stored value, so a second registration starts from the earlier
            // entry.
            _textKey.Text = information.FranksConstant;
        }

        private void ButtonRegister_Click(object sender, System.EventArgs e)
        {
            // Trim drops leading and trailing white space, so "  Ann " is stored as "Ann".
            _information.FirstName = _textFirstName.Text.Trim();
            _information.LastName = _textLastName.Text.Trim();
            _information.FranksConstant = _textKey.Text.Trim();
            _information.Save();
        }

        private static Label NewLabel(string text, int top)
        {
            return new Label { Text = text, Location = new Point(12, top), Size = new Size(120, 24), TextAlign = ContentAlignment.MiddleLeft };
        }
    }
}
