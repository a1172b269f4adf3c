using System;
using System.Reflection;
using System.Windows.Forms;
using CalnoVia.Menus;
using CalnoVia.Properties;
using CalnoVia.PropertyControls;
using CalnoVia.Utility;
using CalnoVia.Windows;

namespace CalnoVia.Genealogy.Forms
{
    /// <summary>
    /// The base of the program's windows that edit properties: a menu bar with the standard
    /// File, Edit, Customize and Help menus, run by a <see cref="Menus.MenuManager"/> (items are
    /// found by the keys in their <see cref="ToolStripItem.Tag"/>) and an
    /// <see cref="Menus.EditMenuManager"/> that sends the Edit commands to the focused control.
    /// </summary>
    public class FormBase : Form, IMessageFilter
    {
        protected static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        private readonly MenuStrip _menuStrip;

        /// <summary>The properties in use.</summary>
        protected PropertiesContext _pc;

        /// <summary>The properties panel, while a file is open.</summary>
        protected PropertiesControl _psc;

        public FormBase()
        {
            _menuStrip = new MenuStrip { Name = "menuStrip", Dock = DockStyle.Top };
            _menuStrip.Items.AddRange(new ToolStripItem[]
            {
                NewMenu("&File", MenuKey.File,
                    NewItem("&New", MenuKey.FileNew, Keys.Control | Keys.N),
                    NewItem("New in &Language", "ui.menu-file-new-language"),
                    NewItem("&Open...", MenuKey.FileOpen, Keys.Control | Keys.O),
                    NewItem("&Recent Files", MenuKey.FileRecent),
                    NewSeparator(),
                    NewItem("&Save", MenuKey.FileSave, Keys.Control | Keys.S),
                    NewItem("Save &As...", MenuKey.FileSaveAs),
                    NewItem("&Close", MenuKey.FileClose),
                    NewSeparator(),
                    NewItem("&Print...", MenuKey.FilePrint, Keys.Control | Keys.P),
                    NewSeparator(),
                    NewItem("E&xit", MenuKey.FileExit)),
                NewMenu("&Edit", MenuKey.Edit,
                    NewItem("&Undo", MenuKey.EditUndo, Keys.Control | Keys.Z),
                    NewItem("&Redo", MenuKey.EditRedo, Keys.Control | Keys.Y),
                    NewItem("Restore &Default", MenuKey.EditRestoreDefault),
                    NewSeparator(),
                    NewItem("Cu&t", MenuKey.EditCut, Keys.Control | Keys.X),
                    NewItem("&Copy", MenuKey.EditCopy, Keys.Control | Keys.C),
                    NewItem("&Paste", MenuKey.EditPaste, Keys.Control | Keys.V),
                    NewItem("De&lete", MenuKey.EditDelete),
                    NewItem("Select &All", MenuKey.EditSelectAll, Keys.Control | Keys.A),
                    NewSeparator(),
                    NewItem("Open &Editor...", MenuKey.EditOpenEditor, Keys.Control | Keys.E),
                    NewItem("Open Alternate Edi&tor...", MenuKey.EditOpenEditorAlt, Keys.Control | Keys.Shift | Keys.E)),
                NewMenu("&Customize", MenuKey.Customize),
                NewMenu("&Help", MenuKey.Help,
                    NewItem("&Help on This Window", MenuKey.HelpCurrent),
                    NewSeparator(),
                    NewItem("&About...", MenuKey.HelpAbout)),
            });
            MainMenuStrip = _menuStrip;
            Controls.Add(_menuStrip);
            foreach (ToolStripMenuItem menu in _menuStrip.Items)
            {
                menu.DropDownOpening += (sender, e) => CommitTypedValue();
            }
        }

        /// <summary>Runs the menu bar; set by <see cref="InitializeMenuManager"/>.</summary>
        protected MenuManager MenuManager { get; private set; }

        /// <summary>Runs the Edit menu; set by <see cref="InitializeEditMenuManager"/>.</summary>
        protected EditMenuManager EditMenuManager { get; private set; }

        protected void SetPropertiesContext(PropertiesContext propertiesContext)
        {
            _pc = propertiesContext;
        }

        /// <summary>Takes the menu bar into a <see cref="Menus.MenuManager"/>, all menus hidden, and handles Help, About.</summary>
        protected void InitializeMenuManager()
        {
            MenuManager = new MenuManager(_menuStrip);
            MenuManager.AddClickHandler(MenuKey.HelpAbout, MenuHelpAbout_Click);
        }

        /// <summary>Binds the Edit menu's commands to the focused text and combo boxes.</summary>
        protected void InitializeEditMenuManager()
        {
            EditMenuManager = new EditMenuManager(new WFEditMenu(MenuManager.GetMenuItem(MenuKey.Edit)));
            EditMenuManager.AddControlHandler(typeof(TextBoxBase), new TextBoxBaseHandler(new TextEditor(_pc)));
            EditMenuManager.AddControlHandler(typeof(ComboBox), new ComboBoxHandler());
            MenuManager.AddEditCommands(EditMenuManager);
        }

        /// <summary>Gives each menu item whose key has a name in the interface's language that name.</summary>
        protected void RefreshMenuLabels()
        {
            if (_pc != null)
            {
                RefreshMenuLabels(_menuStrip.Items);
            }
        }

        private void RefreshMenuLabels(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Tag is string key)
                {
                    string name = _pc.GetName(key);
                    if (name.Length > 0 && !name.Equals(key, StringComparison.Ordinal))
                    {
                        item.Text = name;
                    }
                }
                if (item is ToolStripMenuItem menu)
                {
                    RefreshMenuLabels(menu.DropDownItems);
                }
            }
        }

        /// <summary>Sets the menu items' state; a window adds its own.</summary>
        protected virtual void EnableMenuItems()
        {
            EditMenuManager?.UpdateState();
        }

        /// <summary>Enables Edit, Restore Default when the focused property's value can go back to its default.</summary>
        protected void EnableRestoreCommand()
        {
            PropertyControl control = PropertyControl.GetPropertyControl();
            MenuManager.EnableItem(MenuKey.EditRestoreDefault, control != null && control.CanRestoreDefault);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Application.AddMessageFilter(this);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            Application.RemoveMessageFilter(this);
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// A menu shortcut pressed with the focus anywhere in the window gives the typed value and then runs the
        /// enabled item, before any control sees the key: under Mono a box's own key handling would run the item
        /// before the window sees the key, and a combo box keeps the key.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
            if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN)
            {
                return false;
            }
            Keys keyData = (Keys)(int)m.WParam | ModifierKeys;
            if (!IsShortcut(_menuStrip.Items, keyData) || FromChildHandle(m.HWnd)?.FindForm() != this)
            {
                return false;
            }
            CommitTypedValue();
            ToolStripMenuItem item = FindShortcut(_menuStrip.Items, keyData);
            item?.PerformClick();
            return item != null;
        }

        /// <summary>
        /// A command comes (a menu opens, a shortcut is pressed) while the focus stays in the box: the valid
        /// value being typed is given first, so that File, Save finds the project changed and saves it.
        /// </summary>
        private static void CommitTypedValue()
        {
            (PropertyControl.GetPropertyControl() as PropertyControlText)?.CommitValidValue();
        }

        private static bool IsShortcut(ToolStripItemCollection items, Keys keyData)
        {
            return items.OfType<ToolStripMenuItem>().Any(item => item.ShortcutKeys == keyData || IsShortcut(item.DropDownItems, keyData));
        }

        private static ToolStripMenuItem FindShortcut(ToolStripItemCollection items, Keys keyData)
        {
            return items.OfType<ToolStripMenuItem>().Where(item => item.Enabled && item.Available)
                .Select(item => item.ShortcutKeys == keyData ? item : FindShortcut(item.DropDownItems, keyData)).FirstOrDefault(item => item != null);
        }

        private void MenuHelpAbout_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this, ApplicationInformation.ApplicationName + " " + ProgramVersion.ShortVersionString(),
                ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static ToolStripMenuItem NewMenu(string text, string key, params ToolStripItem[] items)
        {
            var menu = new ToolStripMenuItem(text) { Tag = key };
            menu.DropDownItems.AddRange(items);
            return menu;
        }

        private static ToolStripMenuItem NewItem(string text, string key, Keys shortcut = Keys.None)
        {
            return new ToolStripMenuItem(text) { Tag = key, ShortcutKeys = shortcut, Enabled = false, Visible = false };
        }

        private static ToolStripSeparator NewSeparator()
        {
            return new ToolStripSeparator { Visible = false };
        }
    }
}
