namespace CalnoVia.Windows
{
    /// <summary>
    /// The editor of long property texts. It holds the folder of the HTML editor's files, which
    /// the main window sets at its start to the runtime folder's HtmlEditor.
    /// </summary>
    public static class TextEditor
    {
        public static string EditorFolderPath { get; set; } = string.Empty;
    }
}
