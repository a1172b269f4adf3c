/*
 * Edits one list item in a modal window, working on a copy so that Cancel leaves the document as
 * it was. EditItem builds the copy (or a new element for a new item), a context that points at it,
 * and the group's dialog handler when the group names one; the constructor then lays out the
 * panel, the Edit menu and the buttons. The handler hears each value change, gets DialogOpen
 * before the window shows and CanSave on OK, and then gets DialogClose(true), or
 * DialogClose(false) when the window closes any other way. Only after OK does the copy enter the
 * document and the file get marked changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using CalnoVia.Menus;
using CalnoVia.Utility;
using CalnoVia.Windows;
using FlatCake.Controls;

namespace CalnoVia.Properties
{
    /// <summary>
    /// The window that edits one item of a list: a properties panel of the item's group over a
    /// copy of the item, with a menu bar (shown when a dialog handler adds to it) and OK/Cancel. The
    /// group's dialog handler (an <see cref="IGroupDialogHandler"/> made with the item's context, the
    /// group key and whether the item is new) follows the editing and may refuse the saving.
    /// </summary>
    public class FormPropertyEditor : Form
    {
        private readonly PropertiesContext _pc;
        private readonly IGroupDialogHandler _handler;
        private readonly PropertiesControl _propertiesControl;

        public FormPropertyEditor(PropertiesContext itemContext, IGroupDialogHandler handler)
        {
            _pc = itemContext;
            _handler = handler;
            Text = itemContext.GetName(itemContext.DefinitionsGroupKey);
            Icon = ApplicationInformation.FormIcon;
            ShowIcon = Icon != null;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(900, 620);

            var menuStrip = new MenuStrip();
            var edit = new ToolStripMenuItem("&Edit") { Tag = MenuKey.Edit };
            edit.DropDownItems.Add(new ToolStripMenuItem("Open &Editor...") { Tag = MenuKey.EditOpenEditor, ShortcutKeys = Keys.Control | Keys.E });
            edit.DropDownItems.Add(new ToolStripMenuItem("Open Alternate Edi&tor...") { Tag = MenuKey.EditOpenEditorAlt, ShortcutKeys = Keys.Control | Keys.Shift | Keys.E });
            menuStrip.Items.Add(edit);
            MenuManager = new MenuManager(menuStrip);
            MenuManager.EnableMenubar(true);
            MenuManager.ShowItems(new[] { MenuKey.Edit, MenuKey.EditOpenEditor, MenuKey.EditOpenEditorAlt });
            var editMenuManager = new EditMenuManager(new WFEditMenu(edit));
            // Edit menu commands work on text boxes in the panel through a TextEditor of the
            // item's context.
            editMenuManager.AddControlHandler(typeof(TextBoxBase), new TextBoxBaseHandler(new TextEditor(itemContext)));
            MenuManager.AddEditCommands(editMenuManager);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            var cancel = new FlatButton { Text = itemContext.GetName("ui.button-cancel"), DialogResult = DialogResult.Cancel, Width = 90 };
            var ok = new FlatButton { Text = "OK", Width = 90 };
            ok.Click += Ok_Click;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            _propertiesControl = new PropertiesControl(itemContext);
            // The handler is told of a value before the panel stores it in the copy.
            _propertiesControl.PropertyValueChanged += (sender, e) => _handler?.PropertyValueChanged(sender, e);
            _propertiesControl.EditStateChanged += (sender, e) => editMenuManager.UpdateState();
            // Docking follows the reverse of the order added, so the menu bar takes the top, the
            // buttons take the bottom and the panel fills what remains.
            Controls.Add(_propertiesControl);
            Controls.Add(buttons);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            _propertiesControl.AddGroups();
            // Zero means no width has been kept yet, so the panel's default of 220 stays.
            if (itemContext.EditorWindowSplitterDistance > 0)
            {
                _propertiesControl.SplitterDistance = itemContext.EditorWindowSplitterDistance;
            }
        }

        /// <summary>The window's menu bar.</summary>
        public MenuManager MenuManager { get; }

        /// <summary>
        /// Edits the item (null: a new item of <paramref name="groupKey"/>) of the list <paramref name="listKey"/>
        /// under the context's parent element. Returns the item as saved, else null.
        /// </summary>
        public static XmlElement EditItem(IWin32Window owner, PropertiesContext propertiesContext, string listKey, XmlElement item, string groupKey)
        {
            var file = propertiesContext.File;
            // Work on the copy can mark the file changed, so the flag is kept here and restored
            // when the edit is cancelled.
            bool wasChanged = file.Changed;
            bool newItem = item == null;
            XmlElement edited;
            if (newItem)
            {
                // The new element belongs to the document but stays unattached until OK.
                edited = propertiesContext.ParentElement.OwnerDocument.CreateElement("p");
                edited.SetAttribute("k", groupKey);
                // New items start enabled.
                file.SetPropertyValue(edited, "item.enabled", "1");
            }
            else
            {
                // A deep clone keeps the original untouched until OK swaps it out.
                edited = (XmlElement)item.CloneNode(true);
            }

            // The shallow copy shares the file and definitions but points the panel at the copy
            // and at the item's group.
            var itemContext = propertiesContext.ShallowCopy();
            itemContext.ParentElement = edited;
            itemContext.DefinitionsGroupKey = groupKey;
            string handlerName = propertiesContext.Definitions.GetGroup(groupKey)?.Handler ?? string.Empty;
            var handler = handlerName.Length > 0
                ? (IGroupDialogHandler)propertiesContext.Definitions.CreateHandler(handlerName, itemContext, groupKey, newItem)
                : null;

            DialogResult result;
            using (var form = new FormPropertyEditor(itemContext, handler))
            {
                // Called before the loop below, so the menus the handler adds get enabled.
                handler?.DialogOpen();
                // the menus that the handler added are shown
                foreach (ToolStripItem menu in form.MainMenuStrip.Items)
                {
                    form.MenuManager.EnableItem((string)menu.Tag);
                }
                // Without items, the menu bar stays hidden.
                form.MenuManager.EnableMenubar(form.MainMenuStrip.Items.Count > 0);
                result = form.ShowDialog(owner);
                // The splitter width is kept in the caller's context, so the next editor window
                // opens at the same width.
                propertiesContext.EditorWindowSplitterDistance = form._propertiesControl.SplitterDistance;
            }

            if (result != DialogResult.OK)
            {
                file.Changed = wasChanged;
                return null;
            }

            if (newItem)
            {
                // A new item goes into the list element under the parent that has the list's key.
                // That list element is created when it is missing.
                var list = file.GetValueElement(propertiesContext.ParentElement, listKey);
                if (list == null)
                {
                    list = (XmlElement)propertiesContext.ParentElement.AppendChild(propertiesContext.ParentElement.OwnerDocument.CreateElement("p"));
                    list.SetAttribute("k", listKey);
                }
                list.AppendChild(edited);
            }
            else
            {
                // Replacing in place keeps the item's position in its list.
                item.ParentNode.ReplaceChild(edited, item);
            }
            file.Changed = true;
            return edited;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Centred on a smaller window near the screen's edge, the window would stand partly off the screen.
            Rectangle area = Screen.GetWorkingArea(this);
            // Clamps the window into the working area. For example, with an area 1920 wide, a
            // width of 900 and a left edge of 1500, Min(1500, 1020) gives 1020, so the window sits
            // flush with the right edge.
            Location = new Point(Math.Max(area.Left, Math.Min(Left, area.Right - Width)), Math.Max(area.Top, Math.Min(Top, area.Bottom - Height)));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // After OK, Ok_Click has already called DialogClose(true).
            if (DialogResult != DialogResult.OK)
            {
                _handler?.DialogClose(false);
            }
            base.OnFormClosing(e);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // The value being typed is given first.
            ActiveControl = null;
            // A refused save keeps the window open; the beep plays only on Windows NT platforms.
            if (_handler != null && !_handler.CanSave())
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    System.Media.SystemSounds.Beep.Play();
                }
                return;
            }

            _handler?.DialogClose(true);
            // Setting DialogResult closes the modal window.
            DialogResult = DialogResult.OK;
        }
    }
}
