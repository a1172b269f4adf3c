/*
 * Asks how often to check for a new version, with one radio button per entry of the period table;
 * each button carries its period key in Tag. InitializeForm checks the button whose key equals the
 * given period exactly, with a case-sensitive comparison, or otherwise the first button. Period
 * reads the key of the checked button and falls back to the first key.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalnoVia.Properties;
using CalnoVia.Utility;

namespace CalnoVia.Genealogy.Forms
{
    /// <summary>
    /// Asks how often the program is to look for a new version: never, each session, or daily,
    /// weekly or monthly; <see cref="Period"/> is the key of the choice.
    /// </summary>
    public class FormUpgradeQuery : Form
    {
        /// <summary>
        /// The table's order sets both the order of the buttons and their positions, and its first
        /// entry is the fallback in Period and InitializeForm.
        /// </summary>
        private static readonly (string Period, string Text)[] kPeriods =
        {
            ("never", "&Never"),
            ("per-session", "Each time the program &starts"),
            ("per-day", "Once a &day"),
            ("per-week", "Once a &week"),
            ("per-month", "Once a &month"),
        };

        private readonly RadioButton[] _buttons;
        private readonly Button _buttonCancel;

        public FormUpgradeQuery()
        {
            var label = new Label { Location = new Point(12, 12), Size = new Size(336, 36) };
            label.Text = "How often should " + ApplicationInformation.ApplicationName + " check for a new version?";
            // Each button sits 26 pixels below the one before: index 2, "per-day", is at 52 + 2 ×
            // 26 = 104.
            _buttons = kPeriods.Select((period, index) => new RadioButton
            {
                Text = period.Text,
                Tag = period.Period,
                Location = new Point(24, 52 + index * 26),
                Size = new Size(320, 24)
            }).ToArray();
            var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(168, 190), Size = new Size(88, 28) };
            _buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(260, 190), Size = new Size(88, 28) };

            ClientSize = new Size(360, 230);
            Text = ApplicationInformation.ApplicationName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOk;
            CancelButton = _buttonCancel;
            Controls.Add(label);
            // All the buttons sit in the same container, so they form one group, and checking one
            // unchecks the others.
            Controls.AddRange(_buttons);
            Controls.AddRange(new Control[] { buttonOk, _buttonCancel });
        }

        /// <summary>The period chosen ("never", "per-session", "per-day", "per-week", "per-month").</summary>
        public string Period => _buttons.FirstOrDefault(button => button.Checked)?.Tag as string ?? kPeriods[0].Period;

        /// <summary>Selects the current period; an unknown one selects "never".</summary>
        public void InitializeForm(PropertiesContext propertiesContext, string period)
        {
            // Without a properties context, the Cancel button keeps its English caption.
            if (propertiesContext != null)
            {
                _buttonCancel.Text = propertiesContext.GetName("ui.button-cancel");
            }
            (_buttons.FirstOrDefault(button => (string)button.Tag == period) ?? _buttons[0]).Checked = true;
        }
    }
}
