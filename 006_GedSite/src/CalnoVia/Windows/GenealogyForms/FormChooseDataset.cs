/*
 * Lists a project's data sets, ordered by ID, and lets the user pick one. The caller fills the
 * list with SetChoices before showing the window and reads DatasetID and DatasetName afterwards.
 * The first entry is preselected, so confirming without a choice keeps it; with an empty list both
 * properties give 0 and an empty string.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalnoVia.Properties;
using CalnoVia.TMG;
using CalnoVia.Utility;

namespace CalnoVia.Genealogy.Forms
{
    /// <summary>
    /// Chooses which data set of a TMG project to load; without a choice, the first.
    /// </summary>
    public class FormChooseDataset : Form
    {
        private readonly ListBox _listDatasets;
        private readonly Label _label;

        public FormChooseDataset()
        {
            _label = new Label { Text = "The project holds several data sets. Choose the one to load:", Location = new Point(12, 12), Size = new Size(336, 36) };
            _listDatasets = new ListBox { Location = new Point(12, 52), Size = new Size(336, 160), IntegralHeight = false };
            // Setting DialogResult closes the modal window as confirmed, with the double-clicked
            // entry selected.
            _listDatasets.DoubleClick += (sender, e) => { DialogResult = DialogResult.OK; };
            var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(260, 222), Size = new Size(88, 28) };

            ClientSize = new Size(360, 262);
            Text = ApplicationInformation.ApplicationName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOk;
            Controls.AddRange(new Control[] { _label, _listDatasets, buttonOk });
        }

        /// <summary>The ID of the data set chosen.</summary>
        public int DatasetID => SelectedRow?.ID ?? 0;

        /// <summary>The name of the data set chosen.</summary>
        public string DatasetName => SelectedRow?.Name ?? string.Empty;

        /// <summary>
        /// Each entry is a ListDataItem carrying the row in its Tag; no selection or another item
        /// type gives null, and the properties fall back to their defaults.
        /// </summary>
        private TmgDatasetsRow SelectedRow => (_listDatasets.SelectedItem as ListDataItem)?.Tag as TmgDatasetsRow;

        public void InitializeForm(PropertiesContext propertiesContext)
        {
        }

        /// <summary>Lists the data sets, the first selected.</summary>
        public void SetChoices(IEnumerable<TmgDatasetsRow> datasets)
        {
            _listDatasets.Items.Clear();
            // Sorting by ID decides which row is first: rows with IDs 3 and 1 are listed as "1: …"
            // and "3: …", and index 0 selects ID 1.
            foreach (TmgDatasetsRow row in datasets.OrderBy(row => row.ID))
            {
                _listDatasets.Items.Add(new ListDataItem(row.ID + ": " + row.Name) { Tag = row });
            }
            if (_listDatasets.Items.Count > 0)
            {
                _listDatasets.SelectedIndex = 0;
            }
        }
    }
}
