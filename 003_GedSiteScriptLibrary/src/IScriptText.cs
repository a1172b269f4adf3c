namespace GedSite.ScriptLibrary
{
    using CalnoVia.Html;

    /// <summary>
    /// Represents an extended page text content along with its script.
    /// </summary>
    public interface IScriptText
    {
        /// <summary>
        /// Gets or sets the script site.
        /// </summary>
        IScriptSite Site { get; set; }

        /// <summary>
        /// Gets or sets the calling page.
        /// </summary>
        IScriptPage Page { get; set; }
        
        /// <summary>
        /// Gets or sets the HTML builder.
        /// </summary>
        IHtmlBuilder Html { get; set; }

        /// <summary>
        /// Emit the HTML for the script to print extended text.
        /// </summary>
        void EmitHtml();
    }
}
