using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalnoVia.Text;

namespace CalnoVia.Menus
{
    /// <summary>
    /// Manages which menu items are visible.
    /// </summary>
    public sealed class MenuManager
    {
        /// <summary>
        /// The ToolStrip for the program's menu bar.
        /// </summary>
        private readonly MenuStrip _menuStrip;

        /// <summary>
        /// Dictionary of menu items.
        /// </summary>
        private readonly Dictionary<string, ToolStripItem> _items;

        /// <summary>
        /// Menus that are visible.
        /// </summary>
        private readonly HashSet<ToolStripItem> _visible;

        /// <summary>
        /// Creates a new <see cref="MenuManager"/>.
        /// </summary>
        /// <param name="menuStrip">Program's main menu bar.</param>
        public MenuManager(MenuStrip menuStrip)
        {
            _menuStrip = menuStrip;
            _menuStrip.Visible = false;
            _menuStrip.Enabled = false;
            _items = new(StringComparer.OrdinalIgnoreCase);
            _visible = [];
            ImportItems();
            HideAllTopLevelMenus();
        }

        /// <summary>
        /// Make sure all top-level menu items are invisable
        /// </summary>
        private void HideAllTopLevelMenus()
        {
            foreach (object obj in _menuStrip.Items)
            {
                if (obj is ToolStripItem item)
                {
                    item.Visible = false;
                }
            }
        }

        /// <summary>
        /// Gets the main menu bar.
        /// </summary>
        public MenuStrip MenuBar => _menuStrip;

        /// <summary>
        /// Adds an event <c>Click</c> event handler to a specified menu item.
        /// </summary>
        /// <param name="itemKey">
        /// Key for the menu item, such as <see cref="MenuKey.FileSave"/>.
        /// </param>
        /// <param name="handler">Event handler to be added to menu item.</param>
        public void AddClickHandler(string itemKey, EventHandler handler)
        {
            ToolStripItem item = GetItem(itemKey);
            item.Click += handler;
        }

        /// <summary>
        /// Removes an event <c>Click</c> event handler from a specified menu item.
        /// </summary>
        /// <param name="itemKey">
        /// Key for the menu item, such as <see cref="MenuKey.FileSave"/>.
        /// </param>
        /// <param name="handler">Event handler to be removed from menu item.</param>
        public void RemoveClickHandler(string itemKey, EventHandler handler)
        {
            ToolStripItem item = GetItem(itemKey);
            item.Click -= handler;
        }

        /// <summary>
        /// Connects menu items to the <see cref="EditMenuManager"/>.
        /// </summary>
        /// <param name="editMenuManager"></param>
        public void AddEditCommands(EditMenuManager editMenuManager)
        {
            var keyCommands = GetKeyCommands();
            foreach (var pair in _items)
            {
                if (keyCommands.TryGetValue(pair.Key, out var command))
                {
                    if (GetItem(pair.Key) is ToolStripMenuItem menuItem)
                    {
                        editMenuManager.AddMenuItem(new WFEditMenuItem(menuItem, command));
                    }
                }
            }
        }

        /// <summary>
        /// Maps menu item keys to the corresponding <see cref="EditMenuCommand"/>.
        /// </summary>
        /// <returns>Mapping from menu item key to <see cref="EditMenuCommand"/>.</returns>
        private static Dictionary<string, EditMenuCommand> GetKeyCommands() => new()
        {
            { MenuKey.EditCopy, EditMenuCommand.Copy },
            { MenuKey.EditCut, EditMenuCommand.Cut },
            { MenuKey.EditDelete, EditMenuCommand.Delete },
            { MenuKey.EditOpenEditor, EditMenuCommand.OpenEditor },
            { MenuKey.EditOpenEditorAlt, EditMenuCommand.OpenEditorAlt },
            { MenuKey.EditPaste, EditMenuCommand.Paste },
            { MenuKey.EditRedo, EditMenuCommand.Redo },
            { MenuKey.EditSelectAll, EditMenuCommand.SelectAll },
            { MenuKey.EditUndo, EditMenuCommand.Undo },
        };

        /// <summary>
        /// Adds a <see cref="ToolStripItem"/> to a <see cref="ToolStripMenuItem"/>.
        /// </summary>
        /// <param name="menuKey">
        /// Key for the <see cref="ToolStripMenuItem"/> to which the new item is to be added.
        /// </param>
        /// <param name="newItem">New <see cref="ToolStripItem"/>.</param>
        /// <param name="addSeparator">
        /// If <see langword="true"/>, adds a separator bar if there isn't already one and the new
        /// item is not a separator bar.
        /// </param>
        public void AddItem(string menuKey, ToolStripItem newItem, bool addSeparator = false)
        {
            var menu = GetMenuItem(menuKey);
            AddItem(menu, newItem, addSeparator);
        }

        /// <summary>
        /// Adds a <see cref="ToolStripItem"/> to a <see cref="ToolStripMenuItem"/>.
        /// </summary>
        /// <param name="menu">
        /// <see cref="ToolStripMenuItem"/> to which the new item is to be added.
        /// </param>
        /// <param name="newItem">New <see cref="ToolStripItem"/>.</param>
        /// <param name="addSeparator">
        /// If <see langword="true"/>, adds a separator bar if there isn't already one and the new
        /// item is not a separator bar.
        /// </param>
        public void AddItem(ToolStripMenuItem menu, ToolStripItem newItem, bool addSeparator = false)
        {
            if (newItem.Tag is not string key)
                throw new ArgumentException("newItem does not have key in Tag property");
            if (_items.ContainsKey(key))
                throw new ArgumentException($"Duplicate menu item key {key}");
            if (addSeparator)
            {
                var items = menu.DropDownItems;
                ToolStripItem? lastItem = items.Count > 0 ? items[items.Count - 1] : null;
                if (lastItem is not null and not ToolStripSeparator)
                {
                    menu.DropDownItems.Add(new ToolStripSeparator());
                }
            }
            ImportItem(newItem);
            menu.DropDownItems.Add(newItem);
        }

        /// <summary>
        /// Adds a new top-level menu.
        /// </summary>
        /// <param name="newMenu">New top-level menu.</param>
        public void AddMenu(ToolStripItem newMenu)
        {
            if (newMenu.Tag is not string key)
                throw new ArgumentException("newMenu does not have key in Tag property");
            if (_items.ContainsKey(key))
                throw new ArgumentException($"Duplicate menu item key {key}");
            ImportItem(newMenu);
            _menuStrip.Items.Add(newMenu);
        }

        /// <summary>
        /// Gets the separator bar immediately prior to an item in a menu, if one exists and there
        /// is no visible <see cref="ToolStripMenuItem"/> between them.
        /// </summary>
        /// <param name="item">
        /// <see cref="ToolStripItem"/> prior to which a new item is to be inserted.
        /// </param>
        /// <returns><see cref="ToolStripSeparator"/> or <see langword="null"/> if not found.</returns>
        public ToolStripSeparator? GetSeparatorBefore(ToolStripMenuItem item) =>
            GetPreviousIfSeparator(item);

        /// <summary>
        /// Inserts a new <see cref="ToolStripItem"/> prior to existing  <see cref="ToolStripItem"/>.
        /// </summary>
        /// <param name="menu">Menu containing existing <see cref="ToolStripItem"/>.</param>
        /// <param name="priorItemKey">Key for existing <see cref="ToolStripItem"/>.</param>
        /// <param name="newItem">New <see cref="ToolStripItem"/> to be inserted.</param>
        /// <param name="addSeparator">If <see langword="true"/>, add <see cref="ToolStripSeparator"/>.</param>
        public void InsertItemBefore(ToolStripMenuItem menu, string priorItemKey, ToolStripItem newItem, bool addSeparator = false)
        {
            var priorItem = GetItem(priorItemKey);
            InsertItemBefore(menu, priorItem, newItem, addSeparator);
        }

        /// <summary>
        /// Inserts a new <see cref="ToolStripItem"/> prior to existing  <see cref="ToolStripItem"/>.
        /// </summary>
        /// <param name="priorItem">Existing <see cref="ToolStripItem"/>.</param>
        /// <param name="newItem">New <see cref="ToolStripItem"/> to be inserted.</param>
        /// <param name="addSeparator">If <see langword="true"/>, add <see cref="ToolStripSeparator"/>.</param>
        public void InsertItemBefore(ToolStripItem priorItem, ToolStripItem newItem, bool addSeparator = false)
        {
            if (priorItem.OwnerItem is not ToolStripMenuItem menu)
                throw new ArgumentException("priorItem does not have a valid OwnerItem");
            InsertItemBefore(menu, priorItem, newItem, addSeparator);
        }

        /// <summary>
        /// Inserts a new <see cref="ToolStripItem"/> prior to existing  <see cref="ToolStripItem"/>.
        /// </summary>
        /// <param name="menu">Menu containing existing <see cref="ToolStripItem"/>.</param>
        /// <param name="priorItem">Existing <see cref="ToolStripItem"/>.</param>
        /// <param name="newItem">New <see cref="ToolStripItem"/> to be inserted.</param>
        /// <param name="addSeparator">If <see langword="true"/>, add <see cref="ToolStripSeparator"/>.</param>
        public void InsertItemBefore(ToolStripMenuItem menu, ToolStripItem priorItem,
                                     ToolStripItem newItem, bool addSeparator = false)
        {
            if (newItem.Tag is not string key)
                throw new ArgumentException("newItem does not have key in Tag property");
            if (_items.ContainsKey(key))
                throw new ArgumentException($"Duplicate menu item key {key}");
            int index = menu.DropDownItems.IndexOf(priorItem);
            if (index < 0)
                throw new ArgumentException("Prior item priorItem not found in menu");
            // If requested, add separator before new item, if another separator does not
            // immediately precede it.
            if (addSeparator && priorItem is not ToolStripSeparator)
                menu.DropDownItems.Insert(index, new ToolStripSeparator());
            // Insert the new item.
            ImportItem(newItem);
            menu.DropDownItems.Insert(index, newItem);
        }

        /// <summary>
        /// Inserts a new menu prior to an existing top-level menu.
        /// </summary>
        /// <param name="priorMenuKey">
        /// Key for an existing menu.
        /// </param>
        /// <param name="newMenu">
        /// New top-level menu.
        /// </param>
        public void InsertMenuBefore(string priorMenuKey, ToolStripItem newMenu)
        {
            var priorMenu = GetMenuItem(priorMenuKey);
            InsertMenuBefore(priorMenu, newMenu);
        }

        /// <summary>
        /// Inserts a new menu prior to an existing top-level menu.
        /// </summary>
        /// <param name="priorMenu">
        /// Existing top-level menu.
        /// </param>
        /// <param name="newMenu">
        /// New top-level menu.
        /// </param>
        public void InsertMenuBefore(ToolStripItem priorMenu, ToolStripItem newMenu)
        {
            if (newMenu.Tag is not string key)
                throw new ArgumentException("newMenu does not have key in Tag property");
            int index = _menuStrip.Items.IndexOf(priorMenu);
            if (index < 0)
                throw new ArgumentException("Prior menu priorMenu not found");
            _items.Add(key, newMenu);
            _menuStrip.Items.Insert(index, newMenu);
        }

        /// <summary>
        /// Enables a menu item.
        /// </summary>
        /// <param name="key">Key for <see cref="ToolStripItem"/>.</param>
        public void EnableItem(string key)
        {
            EnableItem(key, true);
        }

        /// <summary>
        /// Enables or disables a menu item.
        /// </summary>
        /// <param name="key">Key for <see cref="ToolStripItem"/>.</param>
        /// <param name="enabled">If <see langword="true"/>, enables item, otherwise, disables it.</param>
        public void EnableItem(string key, bool enabled)
        {
            var item = GetItem(key);
            if (item is null) return;
            item.Enabled = enabled;
            if (enabled)
                ShowItem(key);
        }

        /// <summary>
        /// Enables menu items with keys in a specified sequence.
        /// </summary>
        /// <param name="keys">Sequence of keys for <see cref="ToolStripItem"/>s.</param>
        public void EnableItems(IEnumerable<string> keys)
        {
            foreach (var key in keys)
            {
                EnableItem(key);
            }
        }

        /// <summary>
        /// Enables or disables menu items with keys in a specified sequence.
        /// </summary>
        /// <param name="keys">Sequence of keys for <see cref="ToolStripItem"/>s.</param>
        /// <param name="enabled">If <see langword="true"/>, enables items, otherwise, disables them.</param>
        public void EnableItems(IEnumerable<string> keys, bool enabled)
        {
            foreach (var key in keys)
            {
                EnableItem(key, enabled);
            }
        }

        /// <summary>
        /// Enable or disable the menu bar and <see cref="MenuStrip"/>.
        /// </summary>
        /// <param name="enabled">
        /// If <see langword="true"/>, enables <see cref="MenuStrip"/>, otherwise,
        /// disables <see cref="MenuStrip"/>.
        /// </param>
        public void EnableMenubar(bool enabled)
        {
            // Enable or disable the menu bar.
            _menuStrip.Enabled = enabled;
            // Display the menu bar if enabled.
            if (enabled) _menuStrip.Visible = true;
        }

        /// <summary>
        /// Hides a menu item.
        /// </summary>
        /// <param name="key">Key for <see cref="ToolStripItem"/>.</param>
        public void HideItem(string key)
        {
            ShowItem(key, false);
        }

        /// <summary>
        /// Hide menu items with keys in a specified sequence.
        /// </summary>
        /// <param name="keys">Sequence of keys for <see cref="ToolStripItem"/>s.</param>
        public void HideItems(IEnumerable<string> keys)
        {
            foreach (var key in keys)
            {
                ShowItem(key, false);
            }
        }

        /// <summary>
        /// Makes a menu item visible.
        /// </summary>
        /// <param name="key">Key for <see cref="ToolStripItem"/>.</param>
        public void ShowItem(string key)
        {
            ShowItem(key, true);
        }

        /// <summary>
        /// Makes a menu item visible or invisible.
        /// </summary>
        /// <param name="key">Key for <see cref="ToolStripItem"/>.</param>
        /// <param name="show">If <see langword="true"/>, item becomes visible.</param>
        public void ShowItem(string key, bool show)
        {
            var item = GetItem(key);
            if (item is null) return;
            SetVisible(item, show);
            if (!show)
                item.Enabled = false;
            // If item being displayed, display immediately prior separator bar
            // if that item is not already displayed.
            if (show)
                ShowPreviousSeparator(item);
        }

        /// <summary>
        /// Shows menu items with keys in a specified sequence.
        /// </summary>
        /// <param name="keys">Sequence of keys for <see cref="ToolStripItem"/>s.</param>
        public void ShowItems(IEnumerable<string> keys)
        {
            foreach (var key in keys)
            {
                ShowItem(key);
            }
        }

        /// <summary>
        /// Shows or hides the menu bar and <see cref="MenuStrip"/>.
        /// </summary>
        /// <param name="show">If <see langword="true"/>, the <see cref="MenuStrip"/> will be displayed.</param>
        public void ShowMenuBar(bool show)
        {
            _menuStrip.Visible = show;
        }

        /// <summary>
        /// Determines whether the menu item is visible.
        /// </summary>
        /// <param name="item">The <see cref="ToolStripItem"/>.</param>
        /// <returns><see langword="true"/> if the menu is visible.</returns>
        private bool IsVisible(ToolStripItem item) => _visible.Contains(item);

        /// <summary>
        /// Sets the menu's visibilty, internally.
        /// </summary>
        /// <remarks>
        /// The internal list makes it possible to efficiently compute what menus
        /// should be shown.
        /// </remarks>
        /// <param name="item">The <see cref="ToolStripItem"/>.</param>
        /// <param name="visible">
        /// If <see langword="true"/>, the menu will be considered visible.
        /// </param>
        private void SetVisible(ToolStripItem item, bool visible)
        {
            item.Visible = visible;
            if (visible)
            {
                _visible.Add(item);
            }
            else
            {
                _visible.Remove(item);
            }
        }

        /// <summary>
        /// If a menu item is visible and the immediately prior menu item is a separator and
        /// is not already display, then shows the separator.
        /// </summary>
        /// <param name="item">The <see cref="ToolStripItem"/>.</param>
        private void ShowPreviousSeparator(ToolStripItem item)
        {
            // Get the separator.
            var separator = GetPreviousIfSeparator(item);
            // If the prior item is a separator and it is already visible, do  nothing.
            if (separator is null || IsVisible(separator)) return;
            // Get the item before the separator.
            var previous = GetPreviousIfVisible(separator);
            // If this is a visible menu item, show the separator.
            if (previous is ToolStripMenuItem)
            {
                SetVisible(separator, true);
            }
        }

        /// <summary>
        /// Gets a menu item by it's key.
        /// </summary>
        /// <param name="key">Key for <see cref="ToolStripMenuItem"/>.</param>
        /// <returns>
        /// <see cref="ToolStripItem"/> with specified key.
        /// </returns>
        /// <exception cref="KeyNotFoundException">Item wasn't found.</exception>
        public ToolStripItem GetItem(string key)
        {
            if (_items.TryGetValue(key, out var item))
            {
                return item;
            }
            throw new KeyNotFoundException($"No {nameof(ToolStripItem)} key '{key}' in {nameof(MenuManager)}");
        }

        /// <summary>
        /// Gets a menu item by it's key as a <see cref="ToolStripMenuItem"/>.
        /// </summary>
        /// <param name="key">Key for <see cref="ToolStripMenuItem"/>.</param>
        /// <returns><see cref="ToolStripMenuItem"/> with specified key.</returns>
        /// <exception cref="KeyNotFoundException">Item wasn't found.</exception>
        public ToolStripMenuItem GetMenuItem(string key)
        {
            if (_items.TryGetValue(key, out var item)
                && item is ToolStripMenuItem menu)
                return menu;
            throw new KeyNotFoundException($"No {nameof(ToolStripMenuItem)} key '{key}' in {nameof(MenuManager)}");
        }

        /// <summary>
        /// Gets a new <see cref="ToolStripMenuItem"/>.
        /// </summary>
        /// <param name="text">The <see cref="ToolStripItem"/> title.</param>
        /// <param name="key">The unique <see cref="ToolStripItem"/> key.</param>
        /// <returns>Initialized but not configured <see cref="ToolStripMenuItem"/>.</returns>
        public static ToolStripMenuItem GetNewMenuItem(string text, string key)
        {
            return new(text) { Tag = key, Enabled = false, Visible = false };
        }

        /// <summary>
        /// Gets the <see cref="ToolStripSeparator"/> that would be just previous to an item
        /// if one is present if while going backward from the item none of the menu items
        /// are visible.
        /// </summary>
        /// <param name="item">The <see cref="ToolStripItem"/>.</param>
        /// <returns>
        /// <see cref="ToolStripSeparator"/> or <see langword="null"/> if nothing previous or
        /// a visible menu item intervenes.
        /// </returns>
        private ToolStripSeparator? GetPreviousIfSeparator(ToolStripItem item)
        {
            // I'm not sure if this can happen.
            if (item.OwnerItem is null) return null;
            if (item.OwnerItem is ToolStripMenuItem owner)
            {
                var items = owner.DropDownItems;
                int index = items.IndexOf(item);
                while (index > 0)
                {
                    index--;
                    var previous = items[index];
                    if (previous is ToolStripSeparator separator)
                        return separator;
                    if (previous is ToolStripMenuItem && IsVisible(previous))
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets previous visible item.
        /// </summary>
        /// <param name="item">The <see cref="ToolStripItem"/>.</param>
        /// <returns>
        /// Preceeding visible <see cref="ToolStripItem"/> or <see langword="null"/> if
        /// not found.
        /// </returns>
        private ToolStripItem? GetPreviousIfVisible(ToolStripItem item)
        {
            // I'm not sure if this can happen.
            if (item.OwnerItem is null) return null;
            if (item.OwnerItem is ToolStripMenuItem owner)
            {
                var items = owner.DropDownItems;
                int index = items.IndexOf(item);
                while (index > 0)
                {
                    index--;
                    var previous = items[index];
                    if (IsVisible(previous))
                        return previous;
                }
            }
            return null;
        }

        /// <summary>
        /// Import one item into the dictionary.
        /// </summary>
        /// <param name="item">Item to import.</param>
        private void ImportItem(ToolStripItem item)
        {
            var key = item.Tag?.ToString();
            if (!key.IsNullOrEmpty())
            {
                _items.Add(key, item);
            }
        }

        /// <summary>
        /// Imports all the items in the <see cref="MenuStrip"/> into the dictionary.
        /// </summary>
        private void ImportItems()
        {
            ImportItems(_menuStrip.Items);
        }

        /// <summary>
        /// Import all the items in a <see cref="ToolStripItemCollection"/> into the dictionary.
        /// </summary>
        /// <param name="items"></param>
        private void ImportItems(ToolStripItemCollection items)
        {
            foreach (object obj in items)
            {
                if (obj is ToolStripMenuItem menu)
                {
                    ImportItem(menu);
                    if (menu.DropDownItems.Count > 0)
                    {
                        ImportItems(menu.DropDownItems);
                    }
                }
            }
        }

        /// <summary>
        /// Ensures that a menu item is checked and that all other menu intem in the
        /// <paramref name="menu"/> are unchecked.
        /// </summary>
        /// <param name="menu">
        /// A <see cref="ToolStripMenuItem"/> with a drop down list of <see cref="ToolStripMenuItem"/>s.
        /// </param>
        /// <param name="childMenuItemToCheck">
        /// One of the child <see cref="ToolStripMenuItem"/>s of <paramref name="menu"/>. This
        /// is the menu child item to check.
        /// </param>
        public static void SetOneItemChecked(ToolStripMenuItem menu, ToolStripMenuItem childMenuItemToCheck)
        {
            foreach (object obj in menu.DropDownItems)
            {
                if (obj is ToolStripMenuItem item)
                {
                    item.Checked = ReferenceEquals(item, childMenuItemToCheck);
                }
            }
        }
    }
}
