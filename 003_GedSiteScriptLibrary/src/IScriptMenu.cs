namespace GedSite.ScriptLibrary
{
    using CalnoVia.Html;

    /// <summary>
    /// Generates the navigation menu for the website.
    /// </summary>
    public interface IScriptMenu
    {
        /// <summary>
        /// Gets or sets the current script site.
        /// </summary>
        IScriptSite Site { get; set; }

        /// <summary>
        /// Gets or sets the current page.
        /// </summary>
        IScriptPage Page { get; set; }

        /// <summary>
        /// Gets or sets the HTML builder.
        /// </summary>
        IHtmlBuilder Html { get; set; }

        /// <summary>
        /// Emit the HTML for the top menu.
        /// </summary>
        void TopMenu();

        /// <summary>
        /// Emit the HTML for the menu bar.
        /// </summary>
        void MenuBar();

        /// <summary>
        /// Emit the HTML for the side menu.
        /// </summary>
        void SideMenu();

        /// <summary>
        /// Emit the HTML for the bottom menu.
        /// </summary>
        void BottomMenu();
    }
}
