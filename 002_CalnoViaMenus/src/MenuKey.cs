namespace CalnoVia.Menus
{
    /// <summary>
    /// Supplies menu item (<see cref="ToolStripItem"/>) keys.
    /// </summary>
    public static class MenuKey
    {
        // File menu and its menu items.

        /// <summary>
        /// The key of the <em>File</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string File = "ui.menu-file";
        /// <summary>
        /// The key of the <em>New</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string FileNew = "ui.menu-file-new";
        /// <summary>
        /// The key of the <em>Open...</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string FileOpen = "ui.menu-file-open";
        /// <summary>
        /// The key of the <em>Save</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string FileSave = "ui.menu-file-save";
        /// <summary>
        /// The key of the <em>Save As...</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string FileSaveAs = "ui.menu-file-save-as";
        /// <summary>
        /// The key of the <em>Save and Close</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string FileSaveAndClose = "ui.menu-file-save-and-close";
        /// <summary>
        /// The key of the <em>Recent</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string FileRecent = "ui.menu-file-recent";
        /// <summary>
        /// The key of the <em>Close</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string FileClose = "ui.menu-file-close";
        /// <summary>
        /// The key of the <em>Cancel Changes</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string FileCancelChanges = "ui.menu-file-cancel-changes";
        /// <summary>
        /// The key of the <em>Print...</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string FilePrint = "ui.menu-file-print";
        /// <summary>
        /// The key of the <em>Print Preview</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string FilePrintPreview = "ui.menu-file-print-preview";
        /// <summary>
        /// The key of the <em>Exit</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string FileExit = "ui.menu-file-exit";

        // Edit menu and its menu items.

        /// <summary>
        /// The key of the <em>Edit</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string Edit = "ui.menu-edit";

        /// <summary>
        /// The key of the <em>Cancel Changes</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string EditCancelChanges = "ui.menu-file-cancel-changes";
        /// <summary>
        /// The key of the <em>Undo</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string EditUndo = "ui.menu-edit-undo";
        /// <summary>
        /// The key of the <em>Redo</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string EditRedo = "ui.menu-edit-redo";
        /// <summary>
        /// The key of the <em>Cut</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string EditCut = "ui.menu-edit-cut";
        /// <summary>
        /// The key of the <em>Copy</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string EditCopy = "ui.menu-edit-copy";
        /// <summary>
        /// The key of the <em>Paste</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string EditPaste = "ui.menu-edit-paste";
        /// <summary>
        /// The key of the <em>Delete</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string EditDelete = "ui.menu-edit-delete";
        /// <summary>
        /// The key of the <em>Select All</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string EditSelectAll = "ui.menu-edit-select-all";
        /// <summary>
        /// The key of the <em>Open Editor</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string EditOpenEditor = "ui.menu-edit-open-editor";
        /// <summary>
        /// The key of the <em>Open Alternate Editor</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string EditOpenEditorAlt = "ui.menu-edit-open-editor-alternate";
        /// <summary>
        /// The key of the <em>Restore Default</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string EditRestoreDefault = "ui.menu-edit-restore-default";

        // Customize menu.

        /// <summary>
        /// The key of the <em>Customize</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string Customize = "ui.menu-customize";

        // Help menu and its menu items.

        /// <summary>
        /// The key of the <em>Help</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string Help = "ui.menu-help";
        /// <summary>
        /// The key of the <em>About</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string HelpAbout = "ui.menu-help-about";
        /// <summary>
        /// The key of the <em>Instantaneous Help</em> <see cref="ToolStripMenuItem"/> in the main menu
        /// bar.
        /// </summary>
        public const string HelpCurrent = "ui.menu-help-current";
    }
}
