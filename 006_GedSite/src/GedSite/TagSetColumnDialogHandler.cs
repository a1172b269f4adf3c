using CalnoVia.Properties;

namespace GedSite
{
    /// <summary>
    /// Dialog handler for column dialog box to automate properties based on user input 
    /// or to bring up customized dialog boxes.
    /// </summary>
    public sealed class TagSetColumnDialogHandler : IGroupDialogHandler
    {
        private readonly PropertiesContext _pc;

        public TagSetColumnDialogHandler(PropertiesContext propertiesContext, string key, bool newItem)
        {
            _pc = propertiesContext;
        }

        public bool CanSave()
        {
            // Saving is blocked only in manual mode, when the column value is blank or whitespace.
            return ColumnValueIsNotEmpty();
        }

        private bool ColumnValueIsNotEmpty()
        {
            return
                _pc.File.GetValueString(_pc.ParentElement, "panel.column-predefined-values").Equals("manual")
                    ?
                !string.IsNullOrWhiteSpace(_pc.File.GetValueString(_pc.ParentElement, "panel.column-value"))
                    :
                true;
        }

        public void DialogOpen()
        {
        }

        public void PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
        }

        public void DialogClose(bool saving)
        {
        }
    }
}
