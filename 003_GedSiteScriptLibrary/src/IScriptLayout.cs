namespace GedSite.ScriptLibrary
{
    using CalnoVia.Html;

    /// <summary>
    /// Represents the script layout to apply to a web page based
    /// on the page's CSS class.
    /// </summary>
    public interface IScriptLayout
    {
        /// <summary>
        /// Gets or sets the script site.
        /// </summary>
        IScriptSite Site { get; set; }

        /// <summary>
        /// Gets or sets the CSS builder.
        /// </summary>
        ICssBuilder Css { get; set; }

        /// <summary>
        /// Gets or sets the current CSS class.
        /// </summary>
        string CssClass { get; set; }

        /// <summary>
        /// Emit the CSS to the output.
        /// </summary>
        void EmitCss();
    }
}
