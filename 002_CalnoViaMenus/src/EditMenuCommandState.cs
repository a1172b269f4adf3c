using System;

namespace CalnoVia.Menus
{
    /// <summary>
    /// Specifies edit menu command states.
    /// </summary>
    [Flags]
    public enum EditMenuCommandState
    {
        /// <summary>
        /// No command states are enabled or being used.
        /// </summary>
        None = 0x0000,
        /// <summary>
        /// The <see cref="EditMenuCommand.Undo"/> menu item is enabled.
        /// </summary>
        UndoEnabled = 0x0001,
        /// <summary>
        /// The <see cref="EditMenuCommand.Redo"/> menu item is enabled.
        /// </summary>
        RedoEnabled = 0x0002,
        /// <summary>
        /// The <see cref="EditMenuCommand.Cut"/> menu item is enabled.
        /// </summary>
        CutEnabled = 0x0004,
        /// <summary>
        /// The <see cref="EditMenuCommand.Copy"/> menu item is enabled.
        /// </summary>
        CopyEnabled = 0x0008,
        /// <summary>
        /// The <see cref="EditMenuCommand.Paste"/> menu item is enabled.
        /// </summary>
        PasteEnabled = 0x0010,
        /// <summary>
        /// The <see cref="EditMenuCommand.Delete"/> menu item is enabled.
        /// </summary>
        DeleteEnabled = 0x0020,
        /// <summary>
        /// The <see cref="EditMenuCommand.SelectAll"/> menu item is enabled.
        /// </summary>
        SelectAllEnabled = 0x0040,
        /// <summary>
        /// The <see cref="EditMenuCommand.OpenEditor"/> and
        /// <see cref="EditMenuCommand.OpenEditorAlt"/> menu items are enabled.
        /// </summary>
        OpenEditorEnabled = 0x0080,
        /// <summary>
        /// The <see cref="EditMenuCommand.Custom1"/> menu item is enabled.
        /// </summary>
        Custom1Enabled = 0x0100,
        /// <summary>
        /// The <see cref="EditMenuCommand.Custom2"/> menu item is enabled.
        /// </summary>
        Custom2Enabled = 0x0200,
        /// <summary>
        /// The <see cref="EditMenuCommand.Custom3"/> menu item is enabled.
        /// </summary>
        Custom3Enabled = 0x0400,
        /// <summary>
        /// The <see cref="EditMenuCommand.Custom4"/> menu item is enabled.
        /// </summary>
        Custom4Enabled = 0x0800,
    }
}
