/*
 * Holds what a running script can reach: the site, an optional page, and one output builder, HTML
 * or CSS. The constructor chooses the builder and the other stays null. ShallowCopy returns a
 * member-wise copy that shares the same site, page and builder.
 */
using GedSite.ScriptLibrary;
using CalnoVia.Html;

namespace GedSite.Scripting
{
    public sealed class ScriptContext
    {
        public readonly IScriptSite Site;
        public readonly IScriptPage? Page;
        public readonly IHtmlBuilder? Html;
        public readonly ICssBuilder? Css;

        public ScriptContext(IScriptSite site, IScriptPage? page, IHtmlBuilder html)
        {
            Site = site;
            Page = page;
            Html = html;
        }

        public ScriptContext(IScriptSite site, IScriptPage? page, ICssBuilder css)
        {
            Site = site;
            Page = page;
            Css = css;
        }

        public ScriptContext ShallowCopy()
        {
            return (ScriptContext)MemberwiseClone();
        }
    }
}
