/*
 * Supports only copying for a combo box whose text cannot be typed into. Copy is enabled when an
 * item is selected, and Copy puts that item's ToString text on the clipboard. Other objects get no
 * state and no action.
 */
using System.Windows.Forms;

namespace CalnoVia.Menus
{
    /// <summary>ComboBoxDropDownListHandler - Implements the Edit Menu Control Handler</summary>
    public sealed partial class ComboBoxDropDownListHandler : IEditMenuControlHandler
    {
        /// <summary>GetCommandState</summary>
        public EditMenuCommandState GetCommandState(EditMenuManager editMenuManager, object obj)
        {
            EditMenuCommandState result = EditMenuCommandState.None;
            if (obj is ComboBox comboBox)
            {
                bool hasSelectedItem = comboBox.SelectedItem is not null;
                if (hasSelectedItem)
                {
                    result |= EditMenuCommandState.CopyEnabled;
                }
            }
            return result;
        }

        /// <summary>Copy</summary>
        public void Copy(EditMenuManager editMenuManager, object obj)
        {
            if (obj is ComboBox comboBox)
            {
                if (comboBox.SelectedItem is object selectedItem)
                {
                    // When ToString returns null, nothing is written and the clipboard is left as
                    // the caller left it.
                    if (selectedItem.ToString() is string text)
                    {
                        Clipboard.SetText(text);
                    }
                }
            }
        }

    }
}
