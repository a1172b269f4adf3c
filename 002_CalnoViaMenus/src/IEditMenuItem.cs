using System;

namespace CalnoVia.Menus
{
    /// <summary>
    /// This is the interface for GUI menu items that are bound to <see cref="EditMenuManager"/>
    /// methods.
    /// </summary>
    public interface IEditMenuItem
    {
        /// <summary>
        /// Occurs when the menu item is clicked.
        /// </summary>
        event EventHandler? Click;

        /// <summary>
        /// The command cooresponding to the menu option.
        /// </summary>
        /// <value>An <see cref="EditMenuCommand"/>.</value>
        EditMenuCommand Command { get; }

        /// <summary>
        /// Whether the menu item is enabled or disabled.
        /// </summary>
        /// <value><see langword="true"/> if the menu item is enabled.</value>
        bool Enabled { get; set; }
    }
}
