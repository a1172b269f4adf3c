/*
 * Closes the drop-down when Enter is pressed, catching the key during dialog-key processing and
 * reporting it as handled; every other key goes on to the standard ToolStripDropDown handling.
 */
using System.Windows.Forms;

namespace FlatCake.Controls;

/// <summary>
/// The base control to use for a ToolStripDropDown item.
/// The event KeyDown isn't reported correctly in testing.
/// However, ProcessDialogKey was effective.
/// </summary>
/// <seealso cref="System.Windows.Forms.ToolStripDropDown" />
internal class PopupControl : ToolStripDropDown
{
    #region Methods

    /// <summary>
    /// Processes a dialog box key.
    /// </summary>
    /// <param name="keyData">One of the <see cref="System.Windows.Forms.Keys" /> values that represents the key to process.</param>
    /// <returns>true if the key was processed by the control; otherwise, false.</returns>
    protected override bool ProcessDialogKey(Keys keyData)
    {
        if (keyData == Keys.Enter)
        {
            this.Close();
            // Returning true stops the Enter key from being processed any further, so it does not
            // also reach the parent's default key handling.
            return true;
        }

        return base.ProcessDialogKey(keyData);
    }

    #endregion Methods
}
