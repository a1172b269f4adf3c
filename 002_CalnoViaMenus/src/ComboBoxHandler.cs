/*
 * Routes each Edit menu command for a combo box to one of three inner handlers, chosen by the
 * box's DropDownStyle. The inner handlers are built once in the constructor and reused. The choice
 * is made again on every call, so a style changed at run time takes effect on the next state query
 * or command. Every public method passes its arguments unchanged to the chosen handler.
 */
using System.Windows.Forms;

namespace CalnoVia.Menus
{
    /// <summary>ComboBoxHandler - Implements the Edit Menu Control Handler</summary>
    public sealed partial class ComboBoxHandler : IEditMenuControlHandler
    {
        private readonly IEditMenuControlHandler dropDownHandler;
        private readonly IEditMenuControlHandler dropDownListHandler;
        /// <summary>
        /// Fallback for objects that are not a ComboBox or whose style matches none of the checks.
        /// It reports no enabled commands and ignores every command.
        /// </summary>
        private readonly IEditMenuControlHandler doNothingHandler;

        /// <summary>Constructor</summary>
        public ComboBoxHandler()
        {
            dropDownHandler = new ComboBoxDropDownHandler();
            dropDownListHandler = new ComboBoxDropDownListHandler();
            doNothingHandler = new DoNothingHandler();
        }

        /// <summary>GetHandler</summary>
        private IEditMenuControlHandler GetHandler(object obj)
        {
            if (obj is ComboBox comboBox)
            {
                // DropDown and Simple both let the user type, so both share the editable-text
                // handler. DropDownList only allows picking an item, so it gets the copy-only
                // handler.
                if (comboBox.DropDownStyle == ComboBoxStyle.DropDown)
                {
                    return dropDownHandler;
                }
                if (comboBox.DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    return dropDownListHandler;
                }
                if (comboBox.DropDownStyle == ComboBoxStyle.Simple)
                {
                    return dropDownHandler;
                }
            }
            // Reached for input that is not a ComboBox and for any DropDownStyle value outside the
            // three named ones.
            return doNothingHandler;
        }

        /// <summary>GetCommandState</summary>
        public EditMenuCommandState GetCommandState(EditMenuManager editMenuManager, object obj)
        {
            // EditMenuManager calls this to decide which items to enable, so the result depends on
            // the handler chosen for the current style.
            return GetHandler(obj).GetCommandState(editMenuManager, obj);
        }

        /// <summary>Undo</summary>
        public void Undo(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).Undo(editMenuManager, obj);
        }

        /// <summary>Redo</summary>
        public void Redo(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).Redo(editMenuManager, obj);
        }

        /// <summary>Cut</summary>
        public void Cut(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).Cut(editMenuManager, obj);
        }

        /// <summary>Copy</summary>
        public void Copy(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).Copy(editMenuManager, obj);
        }

        /// <summary>Paste</summary>
        public void Paste(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).Paste(editMenuManager, obj);
        }

        /// <summary>Delete</summary>
        public void Delete(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).Delete(editMenuManager, obj);
        }

        /// <summary>SelectAll</summary>
        public void SelectAll(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).SelectAll(editMenuManager, obj);
        }

        /// <summary>OpenEditor</summary>
        public void OpenEditor(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).OpenEditor(editMenuManager, obj);
        }

        /// <summary>OpenEditorAlt</summary>
        public void OpenEditorAlt(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).OpenEditorAlt(editMenuManager, obj);
        }

    }
}
