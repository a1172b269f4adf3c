namespace CalnoVia.Menus
{
    /// <summary>ComboBoxDropDownHandler - the commands an editable combo box does not have: they do nothing</summary>
    public sealed partial class ComboBoxDropDownHandler
    {
        /// <summary>Redo</summary>
        public void Redo(EditMenuManager editMenuManager, object obj)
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
