using System;
using System.Reflection;
using System.Windows.Forms;
using CalnoVia.Utility;

namespace CalnoVia.Menus
{
    public sealed class WFEditMenu : IEditMenuItem
    {
        /// <summary>
        /// The <see cref="ToolStripMenuItem"/> to which this item is bound.
        /// </summary>
        private readonly ToolStripMenuItem _menuItem;

        /// <summary>
        /// Create a new <see cref="WFEditMenu"/>
        /// </summary>
        /// <param name="menuItem">The menu item to which to bind the command.</param>
        public WFEditMenu(ToolStripMenuItem menuItem)
        {
            _menuItem = menuItem;
            _menuItem.DropDownOpening += new EventHandler(MenuItem_DropDownOpening);
        }

        /// <summary>
        /// The command (read only).
        /// </summary>
        /// <value>The command.</value>
        public EditMenuCommand Command { get; private set; }

        /// <summary>
        /// Callback which invokes the specified command.
        /// </summary>
        /// <param name="sender">The menu item whose drop down is opening.</param>
        /// <param name="e">Optional data.</param>
        private void MenuItem_DropDownOpening(object sender, EventArgs e)
        {
            log.Debug("WFEditMenu._menuItem_DropDownOpening");
            Click?.Invoke(this, e);
        }

        /// <summary>
        /// An event.
        /// </summary>
        /// <remarks>When the <see cref="_menuItem"/> drop down is opening, this event is generated.</remarks>
        public event EventHandler? Click;

        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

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
