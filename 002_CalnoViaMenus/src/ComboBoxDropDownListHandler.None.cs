namespace CalnoVia.Menus
{
    /// <summary>ComboBoxDropDownListHandler - a drop-down list cannot be edited: every command but Copy does nothing</summary>
    public sealed partial class ComboBoxDropDownListHandler
    {
        /// <summary>Undo</summary>
        public void Undo(EditMenuManager editMenuManager, object obj)
        {
        }

        /// <summary>Redo</summary>
        public void Redo(EditMenuManager editMenuManager, object obj)
        {
        }

        /// <summary>Cut</summary>
        public void Cut(EditMenuManager editMenuManager, object obj)
        {
        }

        /// <summary>Paste</summary>
        public void Paste(EditMenuManager editMenuManager, object obj)
        {
        }

        /// <summary>Delete</summary>
        public void Delete(EditMenuManager editMenuManager, object obj)
        {
        }

        /// <summary>SelectAll</summary>
        public void SelectAll(EditMenuManager editMenuManager, object obj)
        {
        }

        /// <summary>OpenEditor</summary>
        public void OpenEditor(EditMenuManager editMenuManager, object obj)
        {
        }

        /// <summary>OpenEditorAlt</summary>
        public void OpenEditorAlt(EditMenuManager editMenuManager, object obj)
        {
        }

        /// <summary>Custom1</summary>
        public void Custom1(EditMenuManager editMenuManager, object obj)
        {
        }

        /// <summary>Custom2</summary>
        public void Custom2(EditMenuManager editMenuManager, object obj)
        {
        }

        /// <summary>Custom3</summary>
        public void Custom3(EditMenuManager editMenuManager, object obj)
        {
        }

        /// <summary>Custom4</summary>
        public void Custom4(EditMenuManager editMenuManager, object obj)
        {
        }
    }
}
