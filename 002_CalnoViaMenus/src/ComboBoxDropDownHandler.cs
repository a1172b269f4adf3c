/*
 * Computes the Edit menu command state for an editable combo box and carries out commands on it.
 * Undo, cut, copy and paste go through WinApi calls on the combo box's window handle. Delete and
 * select-all use the control's own selection members. Any object that is not a ComboBox gets no
 * state, and every command ignores it.
 */
using CalnoVia.Windows;
using System.Windows.Forms;

namespace CalnoVia.Menus
{
    /// <summary>ComboBoxDropDownHandler - Implements the Edit Menu Control Handler</summary>
    public sealed partial class ComboBoxDropDownHandler : IEditMenuControlHandler
    {
        /// <summary>GetCommandState</summary>
        public EditMenuCommandState GetCommandState(EditMenuManager editMenuManager, object obj)
        {
            // Flags are OR-ed into this value. Any object that is not a ComboBox returns None,
            // which disables every item.
            EditMenuCommandState result = EditMenuCommandState.None;
            if (obj is ComboBox comboBox)
            {
                bool isEnabled = comboBox.Enabled;
                bool hasText = comboBox.Text.Length > 0;
                bool hasSelection = comboBox.SelectionLength > 0;
                // Undo availability is asked of whichever window has focus, not of
                // comboBox.Handle. It is granted even when the combo box is disabled.
                if (WinApi.CanUndo(WinApi.GetFocus()))
                {
                    result |= EditMenuCommandState.UndoEnabled;
                }
                // Cut, delete and paste change the text, so they need an enabled control; copy and
                // select-all below do not. Example: a disabled box holding "abc" with all of it
                // selected yields CopyEnabled and SelectAllEnabled, plus UndoEnabled if the
                // focused window reports it.
                if (isEnabled)
                {
                    if (hasSelection)
                    {
                        result |= EditMenuCommandState.CutEnabled;
                        result |= EditMenuCommandState.DeleteEnabled;
                    }
                    IDataObject data = Clipboard.GetDataObject();
                    // A null data object, or one without data in the text format, leaves paste
                    // disabled.
                    if (data is not null)
                    {
                        if (data.GetDataPresent(DataFormats.Text))
                        {
                            result |= EditMenuCommandState.PasteEnabled;
                        }
                    }
                }
                if (hasSelection)
                {
                    result |= EditMenuCommandState.CopyEnabled;
                }
                if (hasText)
                {
                    result |= EditMenuCommandState.SelectAllEnabled;
                }
            }
            return result;
        }

        /// <summary>Undo</summary>
        public void Undo(EditMenuManager editMenuManager, object obj)
        {
            if (obj is ComboBox comboBox)
            {
                WinApi.Undo(comboBox.Handle);
            }
        }

        /// <summary>Cut</summary>
        public void Cut(EditMenuManager editMenuManager, object obj)
        {
            if (obj is ComboBox comboBox)
            {
                WinApi.Cut(comboBox.Handle);
            }
        }

        /// <summary>Copy</summary>
        public void Copy(EditMenuManager editMenuManager, object obj)
        {
            if (obj is ComboBox comboBox)
            {
                WinApi.Copy(comboBox.Handle);
            }
        }

        /// <summary>Paste</summary>
        public void Paste(EditMenuManager editMenuManager, object obj)
        {
            if (obj is ComboBox comboBox)
            {
                WinApi.Paste(comboBox.Handle);
            }
        }

        /// <summary>Delete</summary>
        public void Delete(EditMenuManager editMenuManager, object obj)
        {
            if (obj is ComboBox comboBox)
            {
                // Replacing the selection with an empty string removes the selected characters;
                // with no selection nothing is removed.
                comboBox.SelectedText = string.Empty;
            }
        }

        /// <summary>SelectAll</summary>
        public void SelectAll(EditMenuManager editMenuManager, object obj)
        {
            if (obj is ComboBox comboBox)
            {
                comboBox.SelectAll();
            }
        }

    }
}
