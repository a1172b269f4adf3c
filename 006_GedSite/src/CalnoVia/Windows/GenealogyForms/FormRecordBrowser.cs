/*
 * Browses the loaded people: a list on the left and, on the right, a tree for the selected person.
 * The tree is rebuilt from scratch on each selection change and each toggle of the two check
 * boxes. Its root shows the person and gender. Under it, each tag becomes a node, with its memo
 * text and, when chosen, its citations as children; the attributes follow the tags as further root
 * children. Initialize fills the list and preselects the first picklist person when listed,
 * otherwise the first person, and that selection draws the first tree.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalnoVia.Properties;

namespace CalnoVia.Genealogy.Forms
{
    /// <summary>
    /// Shows the records of the data loaded: the people, and for the one selected its tags with
    /// their dates and memos, and on request its attributes and each tag's citations.
    /// </summary>
    public class FormRecordBrowser : Form
    {
        private readonly ListBox _listPeople;
        private readonly TreeView _treeRecord;
        private readonly CheckBox _checkAttributes;
        private readonly CheckBox _checkCitations;

        public FormRecordBrowser()
        {
            _listPeople = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            _listPeople.SelectedIndexChanged += (sender, e) => ShowPerson();
            _treeRecord = new TreeView { Dock = DockStyle.Fill };
            _checkAttributes = new CheckBox { Text = "&Attributes", AutoSize = true };
            _checkAttributes.CheckedChanged += (sender, e) => ShowPerson();
            _checkCitations = new CheckBox { Text = "&Citations", AutoSize = true };
            _checkCitations.CheckedChanged += (sender, e) => ShowPerson();
            var options = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            options.Controls.AddRange(new Control[] { _checkAttributes, _checkCitations });
            var split = new SplitContainer { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(_listPeople);
            split.Panel2.Controls.Add(_treeRecord);
            // Added after the tree so the check-box strip docks at the top first, and the tree
            // fills what remains.
            split.Panel2.Controls.Add(options);

            ClientSize = new Size(760, 520);
            Text = "Record Browser";
            Controls.Add(split);
            split.SplitterDistance = 260;
        }

        /// <summary>Whether the person's attributes are shown.</summary>
        public bool ShowAttributes
        {
            get => _checkAttributes.Checked;
            // Setting the property raises CheckedChanged, so the tree is redrawn with or without
            // the attributes.
            set => _checkAttributes.Checked = value;
        }

        /// <summary>Whether each tag's citations are shown.</summary>
        public bool ShowCitations
        {
            get => _checkCitations.Checked;
            set => _checkCitations.Checked = value;
        }

        /// <summary>Lists the people, the picklist's first one selected when there is a picklist.</summary>
        public void Initialize(PropertiesContext propertiesContext, IEnumerable<Person> people, List<Person> picklist)
        {
            _listPeople.BeginUpdate();
            _listPeople.Items.Clear();
            // Cast gives the object array that AddRange takes.
            _listPeople.Items.AddRange(people.Cast<object>().ToArray());
            _listPeople.EndUpdate();
            Person first = picklist?.FirstOrDefault();
            // A picklist person who is not among the listed people falls back to the first entry;
            // an empty list selects nothing and leaves the tree empty.
            if (first != null && _listPeople.Items.Contains(first))
            {
                _listPeople.SelectedItem = first;
            }
            else if (_listPeople.Items.Count > 0)
            {
                _listPeople.SelectedIndex = 0;
            }
        }

        private void ShowPerson()
        {
            // The tree is cleared even when nothing is selected, so a stale record never stays on
            // screen.
            _treeRecord.BeginUpdate();
            _treeRecord.Nodes.Clear();
            if (_listPeople.SelectedItem is Person person)
            {
                TreeNode root = _treeRecord.Nodes.Add(person.ToString() + ", " + person.Gender);
                foreach (Tag tag in person.Tags)
                {
                    // Name tags show their formatted name; other tags show their formatted date,
                    // or null when they have no date.
                    string value = tag is TagName name ? name.Format() : tag.Date?.Format();
                    // Null parts join as empty text, so a Birth tag without a date gives "Birth "
                    // trimmed to "Birth", and a tag without a type shows only its value.
                    TreeNode tagNode = root.Nodes.Add((tag.TagType?.Label + " " + value).Trim());
                    // Only the memo's "Text" entry is shown, as a child of the tag.
                    string memo = tag.Memo["Text"];
                    if (!string.IsNullOrEmpty(memo))
                    {
                        tagNode.Nodes.Add(memo);
                    }
                    if (ShowCitations)
                    {
                        foreach (Citation citation in tag.Citations)
                        {
                            tagNode.Nodes.Add("Citation: " + citation);
                        }
                    }
                }
                if (ShowAttributes)
                {
                    foreach (KeyValuePair<string, string> attribute in person.Attributes)
                    {
                        root.Nodes.Add(attribute.Key + ": " + attribute.Value);
                    }
                }
                // Expands every node, so tags, memos, citations and attributes are visible without
                // clicking.
                _treeRecord.ExpandAll();
            }
            _treeRecord.EndUpdate();
        }
    }
}
