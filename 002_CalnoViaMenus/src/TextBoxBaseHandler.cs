using System;
using System.Windows.Forms;
using CalnoVia.Windows;

namespace CalnoVia.Menus
{
    /// <summary>
    /// This object handles edit functions on <see cref="TextBoxBase"/> objects.
    /// </summary>
    /// <remarks>
    /// <para>
    /// To set the text in a <see cref="TextBoxBase"/> object, use <see cref="Control.Text"/>
    /// and not <see cref="TextBoxBase.AppendText(string)"/>. Otherwise, <em>undo</em> commands
    /// won't work correctly.
    /// </para>
    /// </remarks>
    public sealed class TextBoxBaseHandler : IEditMenuControlHandler
    {
        // This <see cref="IEditMenuEditor"/> object displays an edit object when
        // <see cref="EditMenuCommand.OpenEditor"/> or  <see cref="EditMenuCommand.OpenEditorAlt"/>
        // commands are invoked by the editor.
        private readonly IEditMenuEditor? editor;

        /// <summary>
        /// Create a new <see cref="TextBoxBaseHandler"/> object.
        /// </summary>
        public TextBoxBaseHandler()
        {
        }

        /// <summary>
        /// Create a new <see cref="TextBoxBaseHandler"/> object.
        /// </summary>
        /// <param name="editor">
        /// If this object is not <see langward="null"/>, then it handles edit subwindows.
        /// </param>
        public TextBoxBaseHandler(IEditMenuEditor? editor)
        {
            this.editor = editor;
        }

        /// <summary>
        /// Get the <see cref="EditMenuCommand"/> states for the <see cref="TextBoxBase"/>.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The present object in the Windows user interface.</param>
        /// <returns>
        /// The <see cref="EditMenuCommand"/> states for the <see cref="TextBoxBase"/>.
        /// </returns>
        public EditMenuCommandState GetCommandState(EditMenuManager editMenuManager, object obj)
        {
            if (obj is not TextBoxBase textbox) return EditMenuCommandState.None;

            bool canEdit = !textbox.ReadOnly && textbox.Enabled;
            bool hasText = textbox.Text.Length > 0;
            bool hasSelection = textbox.SelectionLength > 0;
            bool isRichText = textbox is RichTextBox;

            EditMenuCommandState commandState = EditMenuCommandState.None;

            if (textbox.CanUndo)
            {
                commandState |= EditMenuCommandState.UndoEnabled;
            }

            if (isRichText)
            {
                if (((RichTextBox)textbox).CanRedo)
                {
                    commandState |= EditMenuCommandState.RedoEnabled;
                }
            }

            if (textbox.CanSelect)
            {
                commandState |= EditMenuCommandState.SelectAllEnabled;
            }

            if (hasSelection)
            {
                commandState |= EditMenuCommandState.CopyEnabled;
            }

            if (canEdit)
            {
                if (hasSelection)
                {
                    commandState |= EditMenuCommandState.CutEnabled;
                }

                if (hasText && textbox.SelectionStart < textbox.Text.Length)
                {
                    commandState |= EditMenuCommandState.DeleteEnabled;
                }

                if (isRichText)
                {
                    if (WinApi.CanPasteAnyFormat(textbox.Handle))
                        commandState |= EditMenuCommandState.PasteEnabled;
                }
                else
                {
                    if (Clipboard.ContainsText())
                    {
                        commandState |= EditMenuCommandState.PasteEnabled;
                    }
                }

                if (editor is not null)
                {
                    commandState |= EditMenuCommandState.OpenEditorEnabled;
                }

            }

            return commandState;
        }

        /// <summary>
        /// Copy text from a <see cref="TextBoxBase"/> object to clipboard.
        /// </summary>
        /// <param name="editMenuManager">Ignored.</param>
        /// <param name="obj">
        /// The <see cref="TextBoxBase"/> object.
        /// </param>
        public void Copy(EditMenuManager editMenuManager, object obj)
        {
            (obj as TextBoxBase)?.Copy();
        }

        /// <summary>
        /// Cut text to clipboard from a <see cref="TextBoxBase"/> object.
        /// </summary>
        /// <param name="editMenuManager">Ignored.</param>
        /// <param name="obj">
        /// The <see cref="TextBoxBase"/> object.
        /// </param>
        public void Cut(EditMenuManager editMenuManager, object obj)
        {
            (obj as TextBoxBase)?.Cut();
        }

        /// <summary>
        /// Delete text from a <see cref="TextBoxBase"/> object.
        /// </summary>
        /// <param name="editMenuManager">Ignored.</param>
        /// <param name="obj">
        /// The <see cref="TextBoxBase"/> object.
        /// </param>
        /// <remarks>
        /// This method deletes the selection. If the selection it empty, it deletes
        /// the next character after the caret.
        /// </remarks>
        public void Delete(EditMenuManager editMenuManager, object obj)
        {
            if (obj is TextBoxBase textbox)
            {
                if (textbox.Text.Length > 0 && textbox.SelectionLength == 0 &&
                    textbox.SelectionStart < textbox.Text.Length)
                {
                    textbox.SelectionLength = 1;
                }
                if (textbox.SelectionLength > 0)
                {
                    textbox.SelectedText = string.Empty;
                }
            }
        }

        /// <summary>
        /// Invoke the editor on the <see cref="TextBoxBase"/> text.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">
        /// The <see cref="TextBoxBase"/> object.
        /// </param>
        public void OpenEditor(EditMenuManager editMenuManager, object obj)
        {
            if (editor is not null)
            {
                if (obj is TextBoxBase textbox)
                {
                    // To work, the editor MUST set the textbox.Text!
                    if (editor.ShowEditor(editMenuManager, textbox,
                        textbox.Name, textbox.Text, false) == DialogResult.OK)
                    {
                        textbox.SelectionLength = 0;
                        textbox.SelectionStart = 0;
                        textbox.Text = editor.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Invoke the alternate editor on the <see cref="TextBoxBase"/> text.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">
        /// The <see cref="TextBoxBase"/> object.
        /// </param>
        public void OpenEditorAlt(EditMenuManager editMenuManager, object obj)
        {
            if (editor is not null)
            {
                if (obj is TextBoxBase textbox)
                {
                    // To work, the editor MUST set the textbox.Text!
                    if (editor.ShowEditor(editMenuManager, textbox,
                        textbox.Name, textbox.Text, true) == DialogResult.OK)
                    {
                        textbox.SelectionLength = 0;
                        textbox.SelectionStart = 0;
                        textbox.Text = editor.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Paste text from clipboard to <see cref="TextBoxBase"/> object.
        /// </summary>
        /// <param name="editMenuManager">Ignored.</param>
        /// <param name="obj">
        /// The <see cref="TextBoxBase"/> object.
        /// </param>
        public void Paste(EditMenuManager editMenuManager, object obj)
        {
            (obj as TextBoxBase)?.Paste();
        }

        /// <summary>
        /// Redo an edit operation on a <see cref="TextBoxBase"/> object.
        /// </summary>
        /// <param name="editMenuManager">Ignored</param>
        /// <param name="obj">
        /// The <see cref="TextBoxBase"/> object.
        /// </param>
        /// <remarks>
        /// This method only works on <see cref="RichTextBox"/> objects.
        /// </remarks>
        public void Redo(EditMenuManager editMenuManager, object obj)
        {
            if (obj is RichTextBox textbox)
            {
                textbox.Redo();
            }
        }

        /// <summary>
        /// Select all the text in a <see cref="TextBoxBase"/> object.
        /// </summary>
        /// <param name="editMenuManager">Ignored.</param>
        /// <param name="obj">
        /// The <see cref="TextBoxBase"/> object.
        /// </param>
        public void SelectAll(EditMenuManager editMenuManager, object obj)
        {
            (obj as TextBoxBase)?.SelectAll();
        }

        /// <summary>
        /// Undo an edit operation on a <see cref="TextBoxBase"/> object.
        /// </summary>
        /// <param name="editMenuManager">Ingnored.</param>
        /// <param name="obj">
        /// The <see cref="TextBoxBase"/> object.
        /// </param>
        public void Undo(EditMenuManager editMenuManager, object obj)
        {
            (obj as TextBoxBase)?.Undo();
        }

        /// <summary>
        /// This method throws <see cref="NotSupportedException"/>.
        /// </summary>
        /// <param name="editMenuManager">Ignored.</param>
        /// <param name="obj">Ignored.</param>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public void Custom1(EditMenuManager editMenuManager, object obj)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method throws <see cref="NotSupportedException"/>.
        /// </summary>
        /// <param name="editMenuManager">Ignored.</param>
        /// <param name="obj">Ignored.</param>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public void Custom2(EditMenuManager editMenuManager, object obj)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method throws <see cref="NotSupportedException"/>.
        /// </summary>
        /// <param name="editMenuManager">Ignored.</param>
        /// <param name="obj">Ignored.</param>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public void Custom3(EditMenuManager editMenuManager, object obj)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method throws <see cref="NotSupportedException"/>.
        /// </summary>
        /// <param name="editMenuManager">Ignored.</param>
        /// <param name="obj">Ignored.</param>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public void Custom4(EditMenuManager editMenuManager, object obj)
        {
            throw new NotSupportedException();
        }
    }
}
