namespace CalnoVia.Menus
{
    /// <summary>
    /// Specifies edit menu commands.
    /// </summary>
    public enum EditMenuCommand
    {
        /// <summary>
        /// No command.
        /// </summary>
        None,
        /// <summary>
        /// The undo command.
        /// </summary>
        Undo,
        /// <summary>
        /// The redo command.
        /// </summary>
        Redo,
        /// <summary>
        /// The cut command.
        /// </summary>
        Cut,
        /// <summary>
        /// The copy command.
        /// </summary>
        Copy,
        /// <summary>
        /// The paste command.
        /// </summary>
        Paste,
        /// <summary>
        /// The delete command.
        /// </summary>
        Delete,
        /// <summary>
        /// The select all command.
        /// </summary>
        SelectAll,
        /// <summary>
        /// The open editor command.
        /// </summary>
        OpenEditor,
        /// <summary>
        /// The open alternate editor command.
        /// </summary>
        OpenEditorAlt,
        /// <summary>
        /// A customized command #1.
        /// </summary>
        Custom1,
        /// <summary>
        /// A customized command #2.
        /// </summary>
        Custom2,
        /// <summary>
        /// A customized command #3.
        /// </summary>
        Custom3,
        /// <summary>
        /// A customized command #4.
        /// </summary>
        Custom4,
    }
}
