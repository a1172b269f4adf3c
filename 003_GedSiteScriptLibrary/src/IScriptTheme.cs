namespace GedSite.ScriptLibrary
{
    using CalnoVia.Html;

    /// <summary>
    /// Represents a web site theme file.
    /// </summary>
    public interface IScriptTheme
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
        /// Emit the CSS to the output.
        /// </summary>
        void EmitCss();
    }
}
