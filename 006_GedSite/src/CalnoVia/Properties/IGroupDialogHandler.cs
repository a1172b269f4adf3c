namespace CalnoVia.Properties
{
    /// <summary>
    /// Follows the editing of one item (a group of properties) in its dialog. The class is named by
    /// the group's definition and made with (PropertiesContext, string key, bool newItem).
    /// </summary>
    public interface IGroupDialogHandler
    {
        bool CanSave();

        void DialogOpen();

        void PropertyValueChanged(object sender, PropertyValueChangedEventArgs e);

        void DialogClose(bool saving);
    }
}
