/*
 * A test window that formats a sentence template against the tags of one person. The user enters a
 * person id, either typed or picked from the picklist, ticks some of that person's tags, and types
 * a template or fetches one. The window then shows the template formatted for each ticked tag.
 * Initialize must run first: it builds the shared OutputContext, the StartOfSentence helper and
 * the engine list that the handlers depend on. Choosing an engine swaps the parser and dispatcher
 * on that OutputContext. Edits to the id, template, engine or ticks lead to DoSentenceChanged,
 * which parses the template once and formats it per tag. Tree nodes are created in subject.Tags
 * order and tags are looked up by node position, so the two lists must stay aligned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using FlatCake.Controls;

using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Forms;
using CalnoVia.Menus;
using CalnoVia.PropertyControls;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;

namespace GedSite
{
    public class FormSentence : FormBase
    {
        /// <summary>
        /// Engine key for the application's own list entry. DoEngineChanged's switch does not name
        /// it, so it is the only shown engine that gets the "[STOP]" stop text.
        /// </summary>
        private const string kGedSiteEngine = "GedSite";

        /// <summary>
        /// Shared formatting state. Initialize creates it, and DoEngineChanged replaces its Parser
        /// and SentenceDispatcher when the engine changes.
        /// </summary>
        private OutputContext outputContext;
        /// <summary>
        /// Person whose tags are listed. It is null when the id text does not resolve, and every
        /// tag lookup checks for that.
        /// </summary>
        private Person subject;
        /// <summary>
        /// Appended to the template before parsing. It is empty for most engines; see
        /// DoEngineChanged.
        /// </summary>
        private string stopText;
        private StartOfSentence startOfSentence;

        /// <summary>
        /// Set while UncheckNodesExceptCurrent clears check boxes, so that each programmatic
        /// uncheck does not re-enter TreeViewTags_AfterCheck.
        /// </summary>
        private bool bUnchecking = false;

        #region public
        public FormSentence()
        {
            InitializeComponent();

            // The form keeps its default icon unless the application supplies one.
            if (ApplicationInformation.FormIcon is System.Drawing.Icon icon)
                Icon = icon;
        }

        public void Initialize(PropertiesContext propertiesContext)
        {
            SetPropertiesContext(propertiesContext);

            InitializeMenus();

            labelId.Text = propertiesContext.GetLabel("ui.id-input-label");
            labelTagList.Text = propertiesContext.GetLabel("ui.sentence-window-tags-list");
            labelSentence.Text = propertiesContext.GetLabel("ui.sentence-window-sentence");
            labelOutput.Text = propertiesContext.GetLabel("ui.sentence-window-output");

            // Place links and person links are both switched off for this context.
            outputContext = new OutputContext(propertiesContext);
            outputContext.MapLinks = new GedSite.Mapping.NoPlaceLinks();
            outputContext.NoPersonLinks = true;

            startOfSentence = new StartOfSentence(false);

            // The display name doubles as the engine key except for the application's own entry,
            // whose key is kGedSiteEngine.
            AddEngine("Family Historian");
            AddEngine("Legacy");
            AddEngine(ApplicationInformation.ApplicationName, kGedSiteEngine);
            AddEngine("RootsMagic");
            AddEngine("rootstrust");
            AddEngine("TMG Project");

            // Looks up the database's source application among the entries, and looks up the
            // application's own entry when that finds no match.
            if (listEngine.FindItem(Database.SourceApplication, false) == null)
            {
                listEngine.FindItem(ApplicationInformation.ApplicationName, false);
            }
        }

        private void AddEngine(string name, string engine = null)
        {
            ListDataItem item = new ListDataItem(name);
            // The tag carries the key that DoEngineChanged passes to ParserFactory.
            item.Tag = engine ?? name;
            listEngine.Items.Add(item);
        }

        private void InitializeMenus()
        {
            InitializeMenuManager();

            AddSentenceMenu();

            MenuManager.EnableMenubar(true);
            MenuManager.EnableItems(new List<string>{ "ui.menu-file", "ui.menu-file-close" });

            MenuManager.AddClickHandler("ui.menu-file-close", MenuFileClose_Click);

            RefreshMenuLabels();
        }

        private void AddSentenceMenu()
        {
            ToolStripMenuItem itemParent = CalnoVia.Menus.MenuManager.GetNewMenuItem("&Sentence", "ui.menu-sentence");
            {
                // The new Sentence menu is placed just before the customize menu.
                ToolStripItem itemAnchor = MenuManager.GetItem("ui.menu-customize");
                MenuManager.InsertMenuBefore(itemAnchor, itemParent);
            }

            MenuManager.EnableItem("ui.menu-sentence");

            ToolStripMenuItem itemSentence = CalnoVia.Menus.MenuManager.GetNewMenuItem("&Get Tag Sentence", "ui.menu-sentence-get-sentence");
            MenuManager.AddItem(itemParent, itemSentence, false);
            itemSentence.Click += GetSentence_Click;

            MenuManager.ShowItem("ui.menu-sentence-get-sentence");
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens the help topic for this window. Returning true stops the key from being
            // processed any further.
            if (keyData == Keys.F1)
            {
                PropertyHelpHandler.DoPropertyHelpRequested(this, "sentence-tester");
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region events
        private void PeopleChanged()
        {
            // Unsubscribes first so the handler runs only once. When raised off the UI thread,
            // Close is marshalled through Invoke.
            Database.PeopleChanged -= PeopleChanged;
            if (InvokeRequired)
            {
                Invoke((System.Windows.Forms.MethodInvoker)delegate
                {
                    Close();
                });
            }
            else
            {
                Close();
            }
        }

        private void TextBoxId_TextChanged(object sender, EventArgs e)
        {
            // Text that is not a whole number maps to -1, which ShowPerson treats as no person.
            if (int.TryParse(textBoxId.Text, out int id))
            {
                ShowPerson(id);
            }
            else
            {
                ShowPerson(-1);
            }

            Enable_Controls();
        }

        private void ShowPerson(int id)
        {
            // The list is cleared before the lookup, so a failed lookup leaves it empty.
            treeViewTags.Nodes.Clear();

            if ((id != -1) && Database.People.TryGetItem(id, out subject))
            {
                treeViewTags.BeginUpdate();
                try
                {
                    var textBuilder = new System.Text.StringBuilder();
                    // One unchecked node per tag, in the same order as subject.Tags, showing the
                    // tag type label, a space and the formatted date. The builder is cleared after
                    // each node so it can be reused.
                    foreach (Tag tag in subject.Tags)
                    {
                        textBuilder.Append(tag.TagType.Label).Append(' ');
                        textBuilder.Append(tag.Date.Format());

                        var node = treeViewTags.Nodes.Add(textBuilder.ToString());

                        textBuilder.Clear();
                    }
                }
                finally
                {
                    treeViewTags.EndUpdate();
                }
            }
            else
            {
                // Set explicitly so that later checks on subject see no person.
                subject = null;
            }

            // Refreshes the output. A newly listed person has no ticked nodes yet, so this only
            // clears the old output and message.
            DoSentenceChanged();

        }

        private void SentenceChanged(object sender, EventArgs e)
        {
            DoSentenceChanged();
        }

        private void DoSentenceChanged()
        {
            // Cleared first so that an early return or an error never leaves stale output beside
            // the new state.
            labelMessage.Text = string.Empty;
            textBoxOutput.Clear();

            var tags = GetSelectedTags();
            if ((subject != null) && (tags.Count > 0))
            {
                try
                {
                    outputContext.Subject = subject;
                    // Resets the remembered last-named value so each run starts from the same
                    // state.
                    outputContext.SentenceDispatcher.VariableContext.LastNamed = null;

                    string sentence = GetSentence();
                    // An empty template, including a TMG template that GetSentence blanks, leaves
                    // the output empty.
                    if (string.IsNullOrEmpty(sentence))
                    {
                        return;
                    }

                    // The template is parsed once, with stopText appended, and the resulting
                    // emitters are reused for every ticked tag.
                    var emitters = outputContext.Parser.ParseFormat(sentence + stopText);
                    var building = new System.Text.StringBuilder();
                    var sentenceOutput = new System.Text.StringBuilder();

                    foreach (Tag tag in tags)
                    {
                        // The dispatcher reads the current tag from its VariableContext, so the
                        // tag must be set before each FormatSentence call.
                        outputContext.SentenceDispatcher.VariableContext.Tag = tag;

                        outputContext.FormatSentence(emitters, sentenceOutput);

                        // Each tag's sentence has its start adjusted separately, then is joined to
                        // the others with a space. The per-tag buffer is then cleared for reuse.
                        startOfSentence.AdjustSentenceStart(sentenceOutput);

                        building.Append(sentenceOutput);
                        building.Append(' ');

                        sentenceOutput.Clear();
                    }

                    int lengthBefore;
                    // Collapses runs of spaces. One Replace pass only halves a run: four spaces
                    // become two, and another pass makes one. The loop therefore repeats until the
                    // length stops changing. A single trailing space remains.
                    do
                    {
                        lengthBefore = building.Length;
                        building.Replace("  ", " ");
                    } while (lengthBefore != building.Length);

                    textBoxOutput.Text = building.ToString();

                }
                catch (UnbalancedException ee)
                {
                    // Each known exception type shows its own localised message with the exception
                    // text filled in. Any other exception shows its message only when that message
                    // is not empty.
                    labelMessage.Text = string.Format(_pc.GetName("ui.sentence-error-unbalanced-characters"), ee.Message);
                }
                catch (UnsupportedException ee)
                {
                    labelMessage.Text = string.Format(_pc.GetName("ui.sentence-error-unsupported-feature"), ee.Message);
                }
                catch (FormatterException ee)
                {
                    labelMessage.Text = string.Format(_pc.GetName("ui.sentence-error-formatting"), ee.Message);
                }
                catch (ParserException ee)
                {
                    labelMessage.Text = string.Format(_pc.GetName("ui.sentence-error-parsing"), ee.Message);
                }
                catch (Exception ee)
                {
                    if (ee.Message.Length > 0)
                    {
                        labelMessage.Text = ee.Message;
                    }
                }
            }
        }

        /// <summary>
        /// Only for the TMG Project engine: a leading "--" blanks the whole template, and a single
        /// leading "-" is removed, so "-text" becomes "text". The check compares the dropdown's
        /// display text.
        /// </summary>
        private string GetSentence()
        {
            string output = textBoxSentence.Text;
            if (listEngine.Text.Equals("TMG Project"))
            {
                if (output.StartsWith("--"))
                {
                    output = string.Empty;
                }
                else if (output.StartsWith('-'))
                {
                    output = output[1..];
                }
            }
            return output;
        }

        /// <summary>
        /// Node i stands for subject.Tags[i]. The counter advances for every node, checked or not,
        /// to keep that pairing.
        /// </summary>
        private List<Tag> GetSelectedTags()
        {
            var tags = new List<Tag>();

            if (subject != null)
            {
                int count = 0;
                foreach (object node in treeViewTags.Nodes)
                {
                    if (node is System.Windows.Forms.TreeNode treeNode && treeNode.Checked)
                    {
                        tags.Add(subject.Tags[count]);
                    }
                    count++;
                }
            }

            return tags;
        }

        private void ListEngine_SelectedIndexChanged(object sender, EventArgs e)
        {
            DoEngineChanged();
            DoSentenceChanged();
        }

        /// <summary>
        /// Replaces the parser and dispatcher for the chosen engine key. Of the keys added in
        /// Initialize, only kGedSiteEngine falls to the default branch and gets "[STOP]" as its
        /// stop text.
        /// </summary>
        private void DoEngineChanged()
        {
            var item = listEngine.SelectedItem as ListDataItem;
            if (item != null)
            {
                var engine = item.Tag as string;
                if (engine != null)
                {
                    outputContext.Parser = GedSite.Variables.ParserFactory.GetParser(_pc.File, GedSite.Variables.ParserContext.TestSentence, engine);
                    // The dispatcher comes from the local-sentence context, while the parser uses
                    // the test-sentence context. The cast requires the factory to return a
                    // VariableDispatcher.
                    outputContext.SentenceDispatcher = (GedSite.Variables.VariableDispatcher)GedSite.Variables.ParserFactory.GetDispatcher(outputContext, GedSite.Variables.ParserContext.LocalSentence, engine);

                    stopText = string.Empty;
                    switch (engine)
                    {
                        case "Family Historian":
                        case "Legacy":
                        case "rootstrust":
                        case "TMG Project":
                        case "RootsMagic":
                            break;

                        default:
                            stopText = "[STOP]";
                            break;
                    }
                }
            }
        }

        private void TreeViewTags_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // we will disable "AfterCheck" behavior when we need to
            if (bUnchecking)
            {
                return;
            }

            bool doUpdateSentence = true;

            // newly checked node + shift key -> checked node will be the one and only checked node.
            if (e.Node.Checked && Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                // Making the ticked node the selected one is what lets UncheckNodesExceptCurrent
                // keep it.
                treeViewTags.SelectedNode = e.Node;
                UncheckNodesExceptCurrent();
                // When a template is fetched, the refresh is skipped. Setting the template box
                // text raises its TextChanged handler, which refreshes the output instead.
                if (DoGetSentence())
                {
                    doUpdateSentence = false;
                }
            }

            if (doUpdateSentence)
            {
                DoSentenceChanged();
            }
            Enable_Controls();
        }

        private void UncheckNodesExceptCurrent()
        {
            // The flag is cleared in finally, so a failure while unchecking cannot leave
            // AfterCheck permanently disabled.
            bUnchecking = true;
            try
            {
                treeViewTags.BeginUpdate();

                var currentNode = treeViewTags.SelectedNode;
                foreach (object node in treeViewTags.Nodes)
                {
                    if (node is System.Windows.Forms.TreeNode treeNode && node != currentNode)
                    {
                        treeNode.Checked = false;
                    }
                }

                treeViewTags.SelectedNode = currentNode;
                treeViewTags.EndUpdate();
            }
            finally
            {
                bUnchecking = false;
            }
        }

        /// <summary>
        /// The Get Tag Sentence menu item is enabled only when a person is shown and at least one
        /// tag is ticked.
        /// </summary>
        private void Enable_Controls()
        {
            if (subject != null)
            {
                var tags = GetSelectedTags();
                MenuManager.EnableItem("ui.menu-sentence-get-sentence", (tags.Count > 0));
            }
            else
            {
                MenuManager.EnableItem("ui.menu-sentence-get-sentence", false);
            }
        }

        private void ButtonPicklist_Click(object sender, EventArgs e)
        {
            if (Database.Picklist != null)
            {
                using FormPicklist form = new FormPicklist();
                form.Initialize(_pc, Database.Picklist);

                form.ShowDialog();

                if (form.DialogResult == DialogResult.OK)
                {
                    // Setting the id text raises TextChanged, which loads the chosen person's
                    // tags.
                    textBoxId.Text = form.SelectedId.ToString();
                }
            }
        }

        private void MenuFileClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void GetSentence_Click(object sender, EventArgs e)
        {
            DoGetSentence();
        }

        /// <summary>
        /// Uses only the first ticked tag. It prefers the subject's own participant sentence and
        /// falls back to the role's template for the subject's gender. It returns true when nothing
        /// is ticked or a template was placed in the box, and false when no template was found.
        /// </summary>
        private bool DoGetSentence()
        {
            List<Tag> tags = GetSelectedTags();
            if (tags.Count == 0)
            {
                return true;
            }

            Tag tag = tags[0];
            Participant participant = tag.Participants.Get(subject);
            string sentence = participant.Sentence;

            if (string.IsNullOrEmpty(sentence))
            {
                Role role = outputContext.GetRole(tag, participant);
                if (role != null)
                {
                    sentence = role.GetSentenceByGender(subject.Gender).Template;
                }
            }

            if (!string.IsNullOrEmpty(sentence))
            {
                textBoxSentence.Text = sentence;
                return true;
            }
            return false;
        }

        private void PanelLeft_Layout(object sender, LayoutEventArgs e)
        {
            // Grows the button's minimum height to match the id box, so the two line up when fonts
            // scale.
            if (textBoxId.Height > buttonPicklist.Height)
            {
                buttonPicklist.MinimumSize = new System.Drawing.Size(buttonPicklist.MinimumSize.Width, textBoxId.Height);
            }
        }
        #endregion

        #region Designer Generated Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private SplitContainer splitOuter;
        private Panel panelLeft;
        private Panel panelRight;
        private SplitContainer splitRight;
        private Panel panelRightTop;
        private Panel panelRightBottom;
        private FlatLabel labelTagList;
        private FlatLabel labelSentence;
        private FlatTextBox textBoxId;
        private FlatLabel labelId;
        private FlatTextBox textBoxSentence;
        private FlatTextBox textBoxOutput;
        private FlatLabel labelOutput;
        private FlatDropDown listEngine;
        private FlatLabel labelEngine;
        private FlatTreeView treeViewTags;
        private FlatLabel labelMessage;
        private FlatButton buttonPicklist;

        /// <summary>
        /// Lays out the id box, picklist button and tag tree on the left. The right side is split
        /// into the template, engine and message area above the read-only output below.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitOuter = new System.Windows.Forms.SplitContainer();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.buttonPicklist = new FlatCake.Controls.FlatButton();
            this.treeViewTags = new FlatCake.Controls.FlatTreeView();
            this.labelTagList = new FlatCake.Controls.FlatLabel();
            this.textBoxId = new FlatCake.Controls.FlatTextBox();
            this.labelId = new FlatCake.Controls.FlatLabel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.splitRight = new System.Windows.Forms.SplitContainer();
            this.panelRightTop = new System.Windows.Forms.Panel();
            this.labelMessage = new FlatCake.Controls.FlatLabel();
            this.listEngine = new FlatCake.Controls.FlatDropDown();
            this.labelEngine = new FlatCake.Controls.FlatLabel();
            this.textBoxSentence = new FlatCake.Controls.FlatTextBox();
            this.labelSentence = new FlatCake.Controls.FlatLabel();
            this.panelRightBottom = new System.Windows.Forms.Panel();
            this.textBoxOutput = new FlatCake.Controls.FlatTextBox();
            this.labelOutput = new FlatCake.Controls.FlatLabel();
            ((System.ComponentModel.ISupportInitialize)(this.splitOuter)).BeginInit();
            this.splitOuter.Panel1.SuspendLayout();
            this.splitOuter.Panel2.SuspendLayout();
            this.splitOuter.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitRight)).BeginInit();
            this.splitRight.Panel1.SuspendLayout();
            this.splitRight.Panel2.SuspendLayout();
            this.splitRight.SuspendLayout();
            this.panelRightTop.SuspendLayout();
            this.panelRightBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitOuter
            // 
            this.splitOuter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitOuter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitOuter.Location = new System.Drawing.Point(0, 24);
            this.splitOuter.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.splitOuter.Name = "splitOuter";
            // 
            // splitOuter.Panel1
            // 
            this.splitOuter.Panel1.Controls.Add(this.panelLeft);
            // 
            // splitOuter.Panel2
            // 
            this.splitOuter.Panel2.Controls.Add(this.panelRight);
            this.splitOuter.Size = new System.Drawing.Size(831, 438);
            this.splitOuter.SplitterDistance = 250;
            this.splitOuter.SplitterWidth = 5;
            this.splitOuter.TabIndex = 0;
            this.splitOuter.TabStop = false;
            this.splitOuter.Text = "radSplitContainer1";
            // 
            // panelLeft
            // 
            this.panelLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLeft.Controls.Add(this.buttonPicklist);
            this.panelLeft.Controls.Add(this.treeViewTags);
            this.panelLeft.Controls.Add(this.labelTagList);
            this.panelLeft.Controls.Add(this.textBoxId);
            this.panelLeft.Controls.Add(this.labelId);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(250, 438);
            this.panelLeft.TabIndex = 0;
            this.panelLeft.Text = "splitPanel1";
            this.panelLeft.Layout += new System.Windows.Forms.LayoutEventHandler(this.PanelLeft_Layout);
            // 
            // buttonPicklist
            // 
            this.buttonPicklist.AutoSize = true;
            this.buttonPicklist.Highlight = false;
            this.buttonPicklist.Location = new System.Drawing.Point(113, 22);
            this.buttonPicklist.MaximumSize = new System.Drawing.Size(200, 0);
            this.buttonPicklist.MinimumSize = new System.Drawing.Size(0, 21);
            this.buttonPicklist.Name = "buttonPicklist";
            this.buttonPicklist.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.buttonPicklist.Size = new System.Drawing.Size(64, 26);
            this.buttonPicklist.TabIndex = 5;
            this.buttonPicklist.Text = "Picklist";
            this.buttonPicklist.Click += new System.EventHandler(this.ButtonPicklist_Click);
            // 
            // treeViewTags
            // 
            this.treeViewTags.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewTags.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.treeViewTags.CheckBoxes = true;
            this.treeViewTags.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.treeViewTags.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.treeViewTags.ImageIndex = -1;
            this.treeViewTags.ImageKey = "";
            this.treeViewTags.ImageList = null;
            this.treeViewTags.ItemHeight = 22;
            this.treeViewTags.Location = new System.Drawing.Point(13, 72);
            this.treeViewTags.Name = "treeViewTags";
            this.treeViewTags.Padding = new System.Windows.Forms.Padding(1);
            this.treeViewTags.SelectedImageIndex = -1;
            this.treeViewTags.SelectedImageKey = "";
            this.treeViewTags.SelectedNode = null;
            this.treeViewTags.ShowRootLines = false;
            this.treeViewTags.Size = new System.Drawing.Size(220, 352);
            this.treeViewTags.TabIndex = 7;
            this.treeViewTags.TopNode = null;
            this.treeViewTags.TreeViewNodeSorter = null;
            this.treeViewTags.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewTags_AfterCheck);
            // 
            // labelTagList
            // 
            this.labelTagList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTagList.Location = new System.Drawing.Point(12, 53);
            this.labelTagList.Name = "labelTagList";
            this.labelTagList.Size = new System.Drawing.Size(221, 18);
            this.labelTagList.TabIndex = 6;
            this.labelTagList.Text = "Tags:";
            this.labelTagList.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // textBoxId
            // 
            this.textBoxId.AutoSize = false;
            this.textBoxId.Location = new System.Drawing.Point(12, 22);
            this.textBoxId.Name = "textBoxId";
            this.textBoxId.Size = new System.Drawing.Size(95, 29);
            this.textBoxId.TabIndex = 4;
            this.textBoxId.TextChanged += new System.EventHandler(this.TextBoxId_TextChanged);
            // 
            // labelId
            // 
            this.labelId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelId.Location = new System.Drawing.Point(12, 3);
            this.labelId.Name = "labelId";
            this.labelId.Size = new System.Drawing.Size(221, 18);
            this.labelId.TabIndex = 3;
            this.labelId.Text = "ID:";
            this.labelId.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.splitRight);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(0, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(576, 438);
            this.panelRight.TabIndex = 1;
            this.panelRight.Text = "splitPanel2";
            // 
            // splitRight
            // 
            this.splitRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitRight.Location = new System.Drawing.Point(0, 0);
            this.splitRight.Name = "splitRight";
            this.splitRight.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitRight.Panel1
            // 
            this.splitRight.Panel1.Controls.Add(this.panelRightTop);
            // 
            // splitRight.Panel2
            // 
            this.splitRight.Panel2.Controls.Add(this.panelRightBottom);
            this.splitRight.Size = new System.Drawing.Size(576, 438);
            this.splitRight.SplitterDistance = 219;
            this.splitRight.TabIndex = 0;
            this.splitRight.TabStop = false;
            this.splitRight.Text = "splitRight";
            // 
            // panelRightTop
            // 
            this.panelRightTop.Controls.Add(this.labelMessage);
            this.panelRightTop.Controls.Add(this.listEngine);
            this.panelRightTop.Controls.Add(this.labelEngine);
            this.panelRightTop.Controls.Add(this.textBoxSentence);
            this.panelRightTop.Controls.Add(this.labelSentence);
            this.panelRightTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRightTop.Location = new System.Drawing.Point(0, 0);
            this.panelRightTop.Name = "panelRightTop";
            this.panelRightTop.Size = new System.Drawing.Size(576, 219);
            this.panelRightTop.TabIndex = 0;
            this.panelRightTop.Text = "panelRightTop";
            // 
            // labelMessage
            // 
            this.labelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMessage.Location = new System.Drawing.Point(12, 177);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(551, 37);
            this.labelMessage.TabIndex = 8;
            // 
            // listEngine
            // 
            this.listEngine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.listEngine.ItemHeight = 24;
            this.listEngine.Location = new System.Drawing.Point(430, 3);
            this.listEngine.MaximumImageSize = new System.Drawing.Size(0, 0);
            this.listEngine.Name = "listEngine";
            this.listEngine.Size = new System.Drawing.Size(133, 30);
            this.listEngine.TabIndex = 8;
            this.listEngine.SelectedIndexChanged += new System.EventHandler(this.ListEngine_SelectedIndexChanged);
            // 
            // labelEngine
            // 
            this.labelEngine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelEngine.Location = new System.Drawing.Point(304, 3);
            this.labelEngine.Name = "labelEngine";
            this.labelEngine.Size = new System.Drawing.Size(120, 30);
            this.labelEngine.TabIndex = 7;
            this.labelEngine.Text = "Engine:";
            this.labelEngine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxSentence
            // 
            this.textBoxSentence.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSentence.AutoSize = false;
            this.textBoxSentence.Location = new System.Drawing.Point(12, 39);
            this.textBoxSentence.Multiline = true;
            this.textBoxSentence.Name = "textBoxSentence";
            this.textBoxSentence.Size = new System.Drawing.Size(552, 134);
            this.textBoxSentence.TabIndex = 6;
            this.textBoxSentence.TextChanged += new System.EventHandler(this.SentenceChanged);
            // 
            // labelSentence
            // 
            this.labelSentence.Location = new System.Drawing.Point(12, 20);
            this.labelSentence.Name = "labelSentence";
            this.labelSentence.Size = new System.Drawing.Size(140, 18);
            this.labelSentence.TabIndex = 5;
            this.labelSentence.Text = "Sentence:";
            this.labelSentence.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // panelRightBottom
            // 
            this.panelRightBottom.Controls.Add(this.textBoxOutput);
            this.panelRightBottom.Controls.Add(this.labelOutput);
            this.panelRightBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRightBottom.Location = new System.Drawing.Point(0, 0);
            this.panelRightBottom.Name = "panelRightBottom";
            this.panelRightBottom.Size = new System.Drawing.Size(576, 215);
            this.panelRightBottom.TabIndex = 1;
            this.panelRightBottom.Text = "panelRightBottom";
            // 
            // textBoxOutput
            // 
            this.textBoxOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxOutput.AutoSize = false;
            this.textBoxOutput.Location = new System.Drawing.Point(12, 22);
            this.textBoxOutput.Multiline = true;
            this.textBoxOutput.Name = "textBoxOutput";
            this.textBoxOutput.ReadOnly = true;
            this.textBoxOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxOutput.Size = new System.Drawing.Size(552, 181);
            this.textBoxOutput.TabIndex = 7;
            // 
            // labelOutput
            // 
            this.labelOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelOutput.Location = new System.Drawing.Point(12, 3);
            this.labelOutput.Name = "labelOutput";
            this.labelOutput.Size = new System.Drawing.Size(552, 18);
            this.labelOutput.TabIndex = 6;
            this.labelOutput.Text = "Output:";
            this.labelOutput.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // FormSentence
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.ClientSize = new System.Drawing.Size(831, 462);
            this.Controls.Add(this.splitOuter);
            this.Location = new System.Drawing.Point(0, 0);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "FormSentence";
            this.Text = "FormSentence";
            this.Controls.SetChildIndex(this.splitOuter, 0);
            this.splitOuter.Panel1.ResumeLayout(false);
            this.splitOuter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitOuter)).EndInit();
            this.splitOuter.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.panelRight.ResumeLayout(false);
            this.splitRight.Panel1.ResumeLayout(false);
            this.splitRight.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitRight)).EndInit();
            this.splitRight.ResumeLayout(false);
            this.panelRightTop.ResumeLayout(false);
            this.panelRightBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
