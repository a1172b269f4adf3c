namespace GedSite.ScriptLibrary
{
    /// <summary>
    /// Represents a single menu item.
    /// </summary>
    public interface IMenuItem
    {
        /// <summary>
        /// Gets the content of the menu item.  An HTML hyperlink can be
        /// used by scripts and Javascript, or plain text can be used.
        /// </summary>
        string Content { get; }

        /// <summary>
        /// Gets the location of the menu.
        /// </summary>
        MenuLocation Location { get; }
    }
}
