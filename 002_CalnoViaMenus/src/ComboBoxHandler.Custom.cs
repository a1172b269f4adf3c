namespace CalnoVia.Menus
{
    /// <summary>ComboBoxHandler - the custom commands, passed on to the handler of the combo box style</summary>
    public sealed partial class ComboBoxHandler
    {
        /// <summary>Custom1</summary>
        public void Custom1(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).Custom1(editMenuManager, obj);
        }

        /// <summary>Custom2</summary>
        public void Custom2(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).Custom2(editMenuManager, obj);
        }

        /// <summary>Custom3</summary>
        public void Custom3(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).Custom3(editMenuManager, obj);
        }

        /// <summary>Custom4</summary>
        public void Custom4(EditMenuManager editMenuManager, object obj)
        {
            GetHandler(obj).Custom4(editMenuManager, obj);
        }
    }
}
