using System;
using System.Windows.Forms;

namespace CalnoVia.Menus
{
    /// <summary>
    /// Binds a <see cref="ToolStripMenuItem"/> to an <see cref="EditMenuCommand"/> object.
    /// </summary>
    public sealed class WFEditMenuItem : IEditMenuItem
    {
        /// <summary>
        /// The <see cref="ToolStripMenuItem"/> to which this item is bound.
        /// </summary>
        private readonly ToolStripMenuItem _menuItem;

        /// <summary>
        /// Create a new <see cref="WFEditMenuItem"/>/
        /// </summary>
        /// <param name="menuItem">The menu item to which to bind the command.</param>
        /// <param name="command">The command being bound.</param>
        public WFEditMenuItem(ToolStripMenuItem menuItem, EditMenuCommand command)
        {
            _menuItem = menuItem;
            Command = command;
            menuItem.Click += new EventHandler(MenuItem_Click);
        }

        /// <summary>
        /// The command (read only).
        /// </summary>
        /// <value>The command.</value>
        public EditMenuCommand Command { get; private set; }

        /// <summary>
        /// Callback which invokes the specified command.
        /// </summary>
        /// <param name="sender">The menu item that was clicked.</param>
        /// <param name="e">Optional data.</param>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            Click?.Invoke(this, e);
        }

        /// <summary>
        /// An event.
        /// </summary>
        /// <remarks>When the <see cref="_menuItem"/> is clicked, this event is generated.</remarks>
        public event EventHandler? Click;

        /// <summary>
        /// Whether the <see cref="ToolStripMenuItem"/> is enabled
        /// </summary>
        /// <value>A boolean value; setting this value enables or disables the menu item.</value>
        public bool Enabled
        {
            get { return _menuItem.Enabled; }
            set { _menuItem.Enabled = value; }
        }
    }
}
