using System.Windows.Forms;

namespace CalnoVia.Menus
{
    /// <summary>
    /// Defines methods for edit menu handlers that invoke subordinate windows to edit values.
    /// </summary>
    public interface IEditMenuEditor
    {
        /// <summary>
        /// Invokes an editor.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="control">
        /// A Windows <see cref="Control"/> with input focus.
        /// </param>
        /// <param name="name">The name of the Windows <see cref="Control"/>.</param>
        /// <param name="text">The text with input focus.</param>
        /// <param name="useAlternateEditor">
        /// If <see langword="true"/>, the alternate editor should be invoked.
        /// </param>
        DialogResult ShowEditor(EditMenuManager editMenuManager, Control control, string name, string text, bool useAlternateEditor);

        /// <summary>
        /// The text that the editor has edited.
        /// </summary>
        /// <value>The editor's result.</value>
        /// <remarks>
        /// This value is an out parameter.  Set this property within the
        /// <see cref="ShowEditor"/> method.
        /// </remarks>
        string Text { get; }
    }
}
