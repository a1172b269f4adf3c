namespace GedSite.ScriptLibrary
{
    using System.Text;
    using CalnoVia.Html;

    /// <summary>
    /// Generates a single web page.
    /// </summary>
    public interface IScriptPage
    {
        /// <summary>
        /// Gets the build information.
        /// </summary>
        string BuildInformation { get; }

        /// <summary>
        /// Gets the build stamp.
        /// </summary>
        string BuildStamp { get; }

        /// <summary>
        /// Gets the content object.
        /// </summary>
        StringBuilder Content { get; }

        /// <summary>
        /// Gets the extra content.
        /// </summary>
        string ExtraContent { get; }

        /// <summary>
        /// Gets the document ready Javascript.
        /// </summary>
        string ExtraDocumentReady { get; }

        /// <summary>
        /// Gets the extra CSS.
        /// </summary>
        string ExtraCss { get; }

        /// <summary>
        /// Gets the extra extra content.
        /// </summary>
        string ExtraExtra { get; }

        /// <summary>
        /// Gets the extra footer content.
        /// </summary>
        string ExtraFooter { get; }

        /// <summary>
        /// Gets the extra HEAD tag content.
        /// </summary>
        string ExtraHead { get; }

        /// <summary>
        /// Gets the extra heading content.
        /// </summary>
        string ExtraHeader { get; }

        /// <summary>
        /// Gets the extra header Javascript.
        /// </summary>
        string ExtraHeadJavascript { get; }

        /// <summary>
        /// Gets the extra general-purpose Javascript.
        /// </summary>
        string ExtraJavaScript { get; }

        /// <summary>
        /// Gets the extra sidebar content.
        /// </summary>
        string ExtraSideBar { get; }

        /// <summary>
        /// Gets the HTML generator to use.
        /// </summary>
        IHtmlBuilder Html { get; }

        /// <summary>
        /// Gets a value indicating whether this is an error page.
        /// </summary>
        bool IsErrorPage { get; }

        /// <summary>
        /// Gets a value indicating whether this is the main page.
        /// </summary>
        bool IsMainPage { get; }

        /// <summary>
        /// Gets the menu generator to use.
        /// </summary>
        IScriptMenu Menu { get; }

        /// <summary>
        /// Gets the page number of the current page in the current page set.
        /// </summary>
        int Number { get; }

        /// <summary>
        /// Gets the first page number in the current page set.
        /// </summary>
        int FirstPageNumber { get; }

        /// <summary>
        /// Gets the last page number in the current page set.
        /// </summary>
        int LastPageNumber { get; }

        /// <summary>
        /// Gets the previous page number in the current page set.
        /// </summary>
        int PreviousPageNumber { get; }

        /// <summary>
        /// Gets the next page number in the current page set.
        /// </summary>
        int NextPageNumber { get; }

        /// <summary>
        /// Gets the previous page item.
        /// </summary>
        IMenuItem PreviousPageItem { get; }

        /// <summary>
        /// Gets the next page item.
        /// </summary>
        IMenuItem NextPageItem { get; }

        /// <summary>
        /// Gets the page set generator to use.
        /// </summary>
        IScriptPageSet PageSet { get; }

        /// <summary>
        /// Gets the title of the current page.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets the image link.
        /// </summary>
        IHtmlImage Image { get; }

        /// <summary>
        /// Gets the place of the current page.
        /// </summary>
        IScriptPlace Place { get; }

        /// <summary>
        /// Gets the version information.
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Emit the HTML page document head tag.
        /// </summary>
        void HeadSection();

        /// <summary>
        /// Emit the HTML page document header.
        /// </summary>
        void HeaderSection();

        /// <summary>
        /// Emit the HTML page document content.
        /// </summary>
        void ContentSection();

        /// <summary>
        /// Emit the HTML page document footer.
        /// </summary>
        void FooterSection();

        /// <summary>
        /// Emit the HTML page document compiler information.
        /// </summary>
        void Compiler();

        /// <summary>
        /// Emit the HTML page document sidebar.
        /// </summary>
        void SideBarSection();

        /// <summary>
        /// Emit the HTML page document extra configurable contents.
        /// </summary>
        void ExtraSection();
    }
}
