/*
 * Lets the user pick one person from a given list, narrowed by a filter box. Initialize stores the
 * list and fills the list box. Each change of the filter text refills it with the people whose
 * display text contains the trimmed filter, ignoring case. OK is enabled only while a person is
 * selected, and SelectedId gives that person's ID, or -1 when none is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalnoVia.Properties;
using CalnoVia.Utility;

namespace CalnoVia.Genealogy.Forms
{
    /// <summary>
    /// Picks a person of the data's picklist; typing narrows the list to the people whose name
    /// or ID holds the text.
    /// </summary>
    public class FormPicklist : Form
    {
        private readonly TextBox _textFilter;
        private readonly ListBox _listPeople;
        private readonly Button _buttonOk;
        private readonly Button _buttonCancel;
        /// <summary>
        /// Starts empty, so a refill triggered before Initialize shows nothing instead of failing.
        /// </summary>
        private List<Person> _people = new List<Person>();

        public FormPicklist()
        {
            _textFilter = new TextBox { Location = new Point(12, 12), Size = new Size(336, 24) };
            _textFilter.TextChanged += (sender, e) => FillList();
            _listPeople = new ListBox { Location = new Point(12, 42), Size = new Size(336, 300), IntegralHeight = false };
            // Keeps OK in step with the selection, so neither the button nor Enter can confirm
            // with nobody picked.
            _listPeople.SelectedIndexChanged += (sender, e) => _buttonOk.Enabled = _listPeople.SelectedItem != null;
            _listPeople.DoubleClick += (sender, e) =>
            {
                // A double-click on empty space, with nothing selected, does not close the window.
                if (_listPeople.SelectedItem != null)
                {
                    DialogResult = DialogResult.OK;
                }
            };
            _buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(168, 352), Size = new Size(88, 28), Enabled = false };
            _buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(260, 352), Size = new Size(88, 28) };

            ClientSize = new Size(360, 392);
            Text = "Picklist";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = _buttonOk;
            CancelButton = _buttonCancel;
            Controls.AddRange(new Control[] { _textFilter, _listPeople, _buttonOk, _buttonCancel });
        }

        /// <summary>The ID of the person picked, or -1.</summary>
        public int SelectedId => (_listPeople.SelectedItem as Person)?.ID ?? -1;

        public void Initialize(PropertiesContext propertiesContext, List<Person> picklist)
        {
            Text = ApplicationInformation.ApplicationName + " - Picklist";
            // The Cancel caption comes from the properties context's names.
            _buttonCancel.Text = propertiesContext.GetName("ui.button-cancel");
            _people = picklist;
            FillList();
        }

        private void FillList()
        {
            // The filter " smi " is trimmed to "smi" and matches "Smith, John"; an empty filter
            // matches everyone, since IndexOf of an empty string is 0.
            string filter = _textFilter.Text.Trim();
            // BeginUpdate and EndUpdate hold the repaint until the whole refill is done.
            _listPeople.BeginUpdate();
            _listPeople.Items.Clear();
            foreach (Person person in _people.Where(person => person.ToString().IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0))
            {
                _listPeople.Items.Add(person);
            }
            _listPeople.EndUpdate();
        }
    }
}
