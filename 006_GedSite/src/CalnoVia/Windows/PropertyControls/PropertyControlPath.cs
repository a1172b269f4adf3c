/*
 * Edits a file or folder path as text, with a "..." button that opens a file or folder dialog. The
 * dialog starts at the current path, with a relative path taken from the project's input folder. A
 * chosen path is committed as if typed.
 */
using System.IO;
using System.Windows.Forms;
using CalnoVia.Properties;

namespace CalnoVia.PropertyControls
{
    /// <summary>
    /// A file or folder path: typed, or chosen with the button. The definition's filter attribute
    /// ("Images|*.jpg;*.png") is the file dialog's filter.
    /// </summary>
    public class PropertyControlPath : PropertyControlText
    {
        public PropertyControlPath(PropertiesContext propertiesContext, PropertyDefinition definition)
            : base(propertiesContext, definition)
        {
            AddButton("...", (sender, e) => Browse());
        }

        private void Browse()
        {
            string current = PropertyValue;
            // Resolving the path only sets where the dialog opens. The value that gets stored is
            // whatever the dialog returns, and that is a full path.
            if (current.Length > 0 && !Path.IsPathRooted(current) && PropertiesContext.Paths != null)
            {
                current = PropertiesContext.Paths.InputFolder(current);
            }

            // Any type other than "folder" gets the file dialog.
            string chosen = Definition.Type == "folder" ? ChooseFolder(current) : ChooseFile(current);
            // A cancelled dialog returns null, which leaves the value unchanged.
            if (!string.IsNullOrEmpty(chosen))
            {
                SetValueFromUser(chosen);
            }
        }

        private string ChooseFile(string current)
        {
            using var dialog = new OpenFileDialog { Title = Label.Text, CheckFileExists = true };
            string filter = Definition.GetAttribute("filter");
            // An "all files" entry is always appended, so "Images|*.jpg;*.png" becomes
            // "Images|*.jpg;*.png|*.*|*.*" and no filter becomes "*.*|*.*".
            dialog.Filter = filter.Length > 0 ? filter + "|*.*|*.*" : "*.*|*.*";
            if (current.Length > 0)
            {
                // The dialog opens in the current file's folder with that file already named.
                dialog.InitialDirectory = Path.GetDirectoryName(current);
                dialog.FileName = Path.GetFileName(current);
            }
            return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
        }

        private string ChooseFolder(string current)
        {
            using var dialog = new FolderBrowserDialog { Description = Label.Text, SelectedPath = current };
            return dialog.ShowDialog(this) == DialogResult.OK ? dialog.SelectedPath : null;
        }
    }
}
