namespace GedSite.ScriptLibrary
{
    /// <summary>
    /// Generates a page set of web pages.
    /// </summary>
    public interface IScriptPageSet
    {
        /// <summary>
        /// Gets the CSS class for every page in the set.
        /// </summary>
        string CssClass { get; }

        /// <summary>
        /// Gets the group key for every page in the set.
        /// </summary>
        string GroupKey { get; }

        /// <summary>
        /// Gets the menu generator to use.
        /// </summary>
        IScriptMenu Menu { get; }

        /// <summary>
        /// Emit the HTML page set document head tag.
        /// </summary>
        void HeadSection();

        /// <summary>
        /// Emit the HTML page set document header.
        /// </summary>
        void HeaderSection();

        /// <summary>
        /// Emit the HTML page set document content.
        /// </summary>
        void ContentSection();

        /// <summary>
        /// Emit the HTML page set document footer.
        /// </summary>
        void FooterSection();

        /// <summary>
        /// Emit the HTML page set document compiler information.
        /// </summary>
        void Compiler();
    }
}
