/*
 * Backs the tag set item dialog. It seeds a new table item with three enabled default columns and
 * decides from the panel type whether the item may be saved. When the dialog opens, it adds a tag
 * filter wizard menu to the editor form. The wizard's numbered items come from names fetched
 * through GetName. Clicking an item sets an accept criterion and appends a term to a criteria tree
 * control, and those items are enabled only while the tag filter group is being edited.
 */
using System;
using System.Windows.Forms;
using CalnoVia.Properties;
using System.Xml;
using CalnoVia.Utility;
using CalnoVia.Xml;
using CalnoVia.PropertyControls;
using D = System.Drawing;

namespace GedSite
{
    /// <summary>
    /// Dialog handler for tags dialog box to automate properties based on user input 
    /// or to bring up tag filter wizard menu items.
    /// </summary>
    public sealed class TagSetDialogHandler : IGroupDialogHandler
    {
        private readonly PropertiesContext _pc;
        private readonly string _panelType;

        public TagSetDialogHandler(PropertiesContext propertiesContext, string key, bool newItem)
        {
            _pc = propertiesContext;
            _panelType = key;
            // Only brand-new table items get default columns; reopening an existing item leaves
            // its column list unchanged.
            if (newItem)
            {
                if (key == "pe-item-tag-set-table")
                {
                    AddColumnsForNewTableItem();
                }
            }
        }

        public bool CanSave()
        {
            // Saving is blocked for a list whose manual value is blank, or for a table with no
            // enabled column; any other panel type always saves.
            switch (_panelType)
            {
                case "pe-item-tag-set-list":
                    return ListValueIsNotEmpty();
                case "pe-item-tag-set-table":
                    return GetColumnCount() > 0;
                default:
                    return true;
            }
        }

        private int GetColumnCount()
        {
            int count = 0;
            // Selects the column elements under this item's columns group; a column whose
            // item.enabled value is missing counts as disabled.
            foreach (var node in _pc.ParentElement.GetNodeList(string.Format("p[@k='{0}']/p[@k='{1}']", "pe-item-tag-set-columns", "pe-item-tag-set-column")))
            {
                XmlElement columnElement = (XmlElement)node;
                if (_pc.File.GetValueBoolean(columnElement, "item.enabled", defaultValue: false))
                {
                    count++;
                }
            }
            return count;
        }

        private bool ListValueIsNotEmpty()
        {
            // Only the manual choice needs a value, and text made only of whitespace counts as
            // empty.
            return
                _pc.File.GetValueString(_pc.ParentElement, "panel.list-predefined-values").Equals("manual")
                    ?
                !string.IsNullOrWhiteSpace(_pc.File.GetValueString(_pc.ParentElement, "panel.list-value"))
                    :
                true;
        }

        private void AddColumnsForNewTableItem()
        {
            // Placeholders {0} and {1} are the heading and predefined-value property keys; {2} to
            // {7} are heading and value pairs for three enabled columns.
            const string varname = @"<p k=""pe-item-tag-set-columns"" v="""">
   <p k=""pe-item-tag-set-column"">
     <p k=""item.enabled"" v=""1"" />
     <p k=""{0}"" v=""{2}"" />
     <p k=""{1}"" v=""{3}"" />
   </p>
   <p k=""pe-item-tag-set-column"">
     <p k=""item.enabled"" v=""1"" />
     <p k=""{0}"" v=""{4}"" />
     <p k=""{1}"" v=""{5}"" />
   </p>
   <p k=""pe-item-tag-set-column"">
     <p k=""item.enabled"" v=""1"" />
     <p k=""{0}"" v=""{6}"" />
     <p k=""{1}"" v=""{7}"" />
   </p>
</p>";

            PropertyDefinitionEnum pdEnum = (PropertyDefinitionEnum)_pc.Definitions["panel.column-predefined-values"];
            // Headings use the display names of the label, date and sentence enum entries, while
            // the stored values keep the raw keys.
            string arg2 = pdEnum.GetEnumNameByKey("label");
            string arg3 = "label";
            string arg4 = pdEnum.GetEnumNameByKey("date");
            string arg5 = "date";
            string arg6 = pdEnum.GetEnumNameByKey("sentence");
            string arg7 = "sentence";

            string xml = string.Format(varname, "panel.column-heading", "panel.column-predefined-values", arg2, arg3, arg4, arg5, arg6, arg7);
            // Parsing the text into a fragment of the owning document lets the whole block be
            // appended to the item element in one step.
            XmlDocumentFragment tmp = _pc.ParentElement.OwnerDocument.CreateDocumentFragment();
            tmp.InnerXml = xml;
            _pc.ParentElement.AppendChild(tmp);
        }

        public void DialogOpen()
        {
            AddWizardMenu();
        }

        public void PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
        }

        public void DialogClose(bool saving)
        {
        }

        private void AddWizardMenu()
        {
            FormPropertyEditor form = ((PropertiesControl)_pc.PropertiesControl).ParentForm as FormPropertyEditor;
            int wizardItemIndex = 0;
            ToolStripMenuItem wizardMenu = new ToolStripMenuItem(_pc.GetName("ui.menu-tag-filter-wizard"));
            wizardMenu.Name = "wizardMenu";
            wizardMenu.Click += DoWizardMenuClick;
            wizardMenu.Tag = "ui.menu-tag-filter-wizard";
            string wizardItemText;
            while (true)
            {
                // Entries come from numbered names ending -01, -02 and so on, and the loop stops
                // at the first result that starts with ui. For example, if 01 and 02 resolve to
                // text and 03 does not, two items are added.
                wizardItemText = _pc.GetName("ui.menu-tag-filter-wizard-" + (++wizardItemIndex).ToString("00"));
                if (wizardItemText.StartsWith("ui."))
                {
                    break;
                }
                var wizardItem = new ToolStripMenuItem();
                wizardItem.Name = "wizardItem" + wizardItemIndex.ToString("00");
                // The Tag holds the index without leading zeros, which is the form
                // DoWizardItemClick switches on: "1" rather than "01".
                wizardItem.Tag = wizardItemIndex.ToString();
                wizardItem.Text = wizardItemText;
                wizardItem.Click += DoWizardItemClick;
                wizardMenu.DropDownItems.Add(wizardItem);
            }
            // The menu is added through the form's menu manager each time the dialog opens.
            form.MenuManager.AddMenu(wizardMenu);
        }

        private void DoWizardMenuClick(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem menu)
            {
                // Items are enabled only while the tag filter group is being edited; clicking the
                // top menu checks this again each time.
                bool predicateApplies = _pc.DefinitionsGroupKey.Equals("pe-item-tag-set-tag-filter");
                foreach (var item in menu.DropDownItems)
                {
                    if (item is ToolStripMenuItem menuItem)
                    {
                        menuItem.Enabled = predicateApplies;
                    }
                }
            }
        }

        private void DoWizardItemClick(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem menu)
            {
                string wizardCode = menu.Tag.ToString();
                switch (wizardCode)
                {
                    // Each code first turns on the matching accept flag, then adds a criteria term
                    // to the events or names tree; unknown codes do nothing.
                    case "1":
                        Accept("accept-events");
                        WizardAddTerm("criteria-tree-events", "criteria-tag-primary");
                        break;
                    case "2":
                        Accept("accept-events");
                        WizardAddTerm("criteria-tree-events", "criteria-event-principal");
                        break;
                    case "3":
                        Accept("accept-events");
                        WizardAddTerm("criteria-tree-events", "criteria-event-tag-type");
                        break;
                    case "4":
                        Accept("accept-names");
                        WizardAddTerm("criteria-tree-names", "criteria-name-tag-type");
                        break;
                    default:
                        break;
                }
            }
        }

        private void Accept(string key)
        {
            ((PropertiesControl)_pc.PropertiesControl).SetPropertyValue("criteria." + key, "1");
        }

        private void WizardAddTerm(string parentKey, string termKey)
        {
            // If the key does not resolve to a tree control, no term is added.
            if (((PropertiesControl)_pc.PropertiesControl).GetControlByKey(parentKey) is PropertyControlTree treeControl)
            {
                treeControl.AddItem(termKey);
            }
        }
    }
}
