using System.Windows.Forms;
using CalnoVia.Menus;
using CalnoVia.Properties;
using CalnoVia.PropertyControls;
using CalnoVia.Utility;
using CalnoVia.WinForms;

namespace CalnoVia.Windows
{
    /// <summary>
    /// The editor of long property texts, which Edit, Open Editor and Open Alternate Editor open on
    /// the focused text box: the HTML editor (the page in <see cref="EditorFolderPath"/>) or the
    /// plain text editor, whichever <see cref="PropertiesContext.HtmlEditorIsDefault"/> makes the
    /// default. OK gives the text edited to the text box and to its property.
    /// </summary>
    public sealed class TextEditor : IEditMenuEditor
    {
        private readonly PropertiesContext _pc;

        public TextEditor(PropertiesContext propertiesContext)
        {
            _pc = propertiesContext;
        }

        /// <summary>The folder of the HTML editor's files; the main window sets it at its start to the runtime folder's HtmlEditor.</summary>
        public static string EditorFolderPath { get; set; } = string.Empty;

        public string Text { get; private set; } = string.Empty;

        public DialogResult ShowEditor(EditMenuManager editMenuManager, Control control, string name, string text, bool useAlternateEditor)
        {
            var property = GetPropertyControl(control);
            string title = property != null && _pc != null ? _pc.GetName(property.Key) : ApplicationInformation.ApplicationName;
            bool html = (_pc?.HtmlEditorIsDefault ?? false) != useAlternateEditor;
            using var form = new FormTextEditor(title, text, html);
            if (!string.IsNullOrEmpty(_pc?.TextEditorWindowPlacement))
            {
                WindowPlacement.SetPlacement(form.Handle, _pc.TextEditorWindowPlacement);
                WindowVisible.EnsureVisible(form, 50, 50);
            }
            DialogResult result = form.ShowDialog(control.FindForm());
            if (_pc != null)
            {
                _pc.TextEditorWindowPlacement = WindowPlacement.GetPlacement(form);
            }
            if (result == DialogResult.OK)
            {
                Text = form.EditedText;
                control.Text = Text;
                (property as PropertyControlText)?.SetValueFromUser(Text);
            }
            return result;
        }

        private static PropertyControl GetPropertyControl(Control control)
        {
            while (control != null && control is not PropertyControl)
            {
                control = control.Parent;
            }
            return (PropertyControl)control;
        }
    }
}
