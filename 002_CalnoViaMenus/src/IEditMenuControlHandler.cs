namespace CalnoVia.Menus
{
    /// <summary>
    /// Defines methods for edit menu control handlers.
    /// </summary>
    public interface IEditMenuControlHandler
    {
        /// <summary>
        /// Invokes the edit <tt>undo</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void Undo(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Invokes the edit <tt>redo</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void Redo(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Invokes the edit <tt>cut</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void Cut(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Invokes the edit <tt>copy</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void Copy(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Invokes the edit <tt>paste</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void Paste(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Invokes the edit <tt>delete</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void Delete(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Invokes the edit <tt>select all</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void SelectAll(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Invokes the edit <tt>open editor</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void OpenEditor(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Invokes the edit <tt>open alternate editor</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void OpenEditorAlt(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Invokes the edit <tt>custom1</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void Custom1(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Invokes the edit <tt>custom2</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void Custom2(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Invokes the edit <tt>custom3</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void Custom3(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Invokes the edit <tt>custom4</tt> command.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        void Custom4(EditMenuManager editMenuManager, object obj);

        /// <summary>
        /// Results whether each command is enabled or disabled.
        /// </summary>
        /// <param name="editMenuManager">
        /// The <see cref="EditMenuManager"/> that is using this handler.
        /// </param>
        /// <param name="obj">The control with focus.</param>
        EditMenuCommandState GetCommandState(EditMenuManager editMenuManager, object obj);
    }
}
