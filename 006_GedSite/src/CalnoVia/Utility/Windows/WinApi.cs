using System;
using System.Linq;
using System.Windows.Forms;

namespace CalnoVia.Windows
{
    /// <summary>
    /// The window calls of the edit menu and the flat controls, written with Windows Forms rather than user32, so
    /// that they work under Mono as well as on Windows. Handles are those of Windows Forms
    /// controls.
    /// </summary>
    public static class WinApi
    {
        private const uint WM_VSCROLL = 0x0115;
        private const int SB_LINEUP = 0;
        private const int SB_LINEDOWN = 1;

        /// <summary>
        /// The handle of the control that has the focus in the active form (or, where no window
        /// manager makes a form active, the form that holds the focus), or 0.
        /// </summary>
        public static nint GetFocus()
        {
            Control control = Form.ActiveForm ?? Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.ContainsFocus);
            while (control is ContainerControl container && container.ActiveControl != null)
            {
                control = container.ActiveControl;
            }
            return control?.Handle ?? IntPtr.Zero;
        }

        /// <summary>The control that owns the handle, or null.</summary>
        public static Control GetFrameworkControl(nint handle)
        {
            return handle == 0 ? null : Control.FromChildHandle(handle);
        }

        /// <summary>Whether the modifier key with the virtual-key code (see <see cref="WinKeys"/>) is down.</summary>
        public static bool IsKeyPressed(int virtualKey)
        {
            Keys modifier = virtualKey switch
            {
                WinKeys.VK_SHIFT => Keys.Shift,
                WinKeys.VK_CONTROL => Keys.Control,
                WinKeys.VK_MENU => Keys.Alt,
                _ => Keys.None,
            };
            return modifier != Keys.None && (Control.ModifierKeys & modifier) == modifier;
        }

        /// <summary>Whether the text box has an edit to undo; a combo box keeps none.</summary>
        public static bool CanUndo(nint handle)
        {
            return GetFrameworkControl(handle) is TextBoxBase textBox && textBox.CanUndo;
        }

        public static void Undo(nint handle)
        {
            if (GetFrameworkControl(handle) is TextBoxBase textBox)
            {
                textBox.Undo();
            }
        }

        public static void Cut(nint handle)
        {
            switch (GetFrameworkControl(handle))
            {
                case TextBoxBase textBox:
                    textBox.Cut();
                    break;
                case ComboBox comboBox when comboBox.SelectionLength > 0:
                    Clipboard.SetText(comboBox.SelectedText);
                    comboBox.SelectedText = string.Empty;
                    break;
            }
        }

        public static void Copy(nint handle)
        {
            switch (GetFrameworkControl(handle))
            {
                case TextBoxBase textBox:
                    textBox.Copy();
                    break;
                case ComboBox comboBox when comboBox.SelectionLength > 0:
                    Clipboard.SetText(comboBox.SelectedText);
                    break;
            }
        }

        public static void Paste(nint handle)
        {
            switch (GetFrameworkControl(handle))
            {
                case TextBoxBase textBox:
                    textBox.Paste();
                    break;
                case ComboBox comboBox when Clipboard.ContainsText():
                    comboBox.SelectedText = Clipboard.GetText();
                    break;
            }
        }

        /// <summary>Whether the clipboard holds anything the rich text box (or, for another box, text) can paste.</summary>
        public static bool CanPasteAnyFormat(nint handle)
        {
            Control control = GetFrameworkControl(handle);
            if (control is RichTextBox richTextBox)
            {
                string[] formats = Clipboard.GetDataObject()?.GetFormats() ?? new string[0];
                foreach (string format in formats)
                {
                    if (richTextBox.CanPaste(DataFormats.GetFormat(format)))
                    {
                        return true;
                    }
                }
                return false;
            }
            return control is TextBoxBase && Clipboard.ContainsText();
        }
    
        /// <summary>
        /// Scrolls a tree view one line up or down for WM_VSCROLL with SB_LINEUP or SB_LINEDOWN;
        /// other messages are not handled. Returns 0.
        /// </summary>
        public static nint SendMessage(nint handle, uint message, nuint wParam, int lParam)
        {
            if (message == WM_VSCROLL && GetFrameworkControl(handle) is TreeView treeView && treeView.TopNode != null)
            {
                TreeNode top = wParam == SB_LINEUP ? treeView.TopNode.PrevVisibleNode
                    : wParam == SB_LINEDOWN ? treeView.TopNode.NextVisibleNode : null;
                if (top != null)
                {
                    treeView.TopNode = top;
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// The flat controls hide the system scroll bars to draw their own. Windows Forms gives
        /// no managed way to hide a bar it shows, and its scroll properties, which the flat bars
        /// follow, must stay as they are, so nothing is changed. Returns true.
        /// </summary>
        public static bool ShowScrollBar(nint handle, int bar, int show)
        {
            return true;
        }
    }
}
