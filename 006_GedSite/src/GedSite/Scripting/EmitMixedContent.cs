/*
 * Renders a block of text that mixes plain content with embedded scripts into an HtmlBuilder. The
 * text is parsed into a MixedContent sequence. ProcessItems then pushes a ScriptContext holding a
 * new ScriptSite, the optional page and the builder onto ScriptManager.Context, so the scripts it
 * runs can reach them, and pops it in a finally block once the items are written or one throws.
 * Plain items are copied straight into the builder and direct scripts are evaluated by the site.
 * Expression and equal-text scripts are compiled through one of two template preparers created in
 * the constructor, and then emit their own HTML.
 */
using System;
using System.Text;

using CalnoVia.Scripting;
using CalnoVia.Html;
using CalnoVia.Properties;
using GedSite.ScriptLibrary;

namespace GedSite.Scripting
{
    public sealed class EmitMixedContent
    {
        private readonly PrepareWithTemplate _prepareEqualTextScript;
        private readonly PrepareWithTemplate _prepareTextScript;
        private readonly PropertiesContext _pc;

        public EmitMixedContent(PropertiesContext propertiesContext)
        {
            _pc = propertiesContext;
            // Both preparers are built once per instance from template files resolved through the
            // folder set; ExpressionScript items use the text template and EqtScript items use the
            // equal-text template.
            _prepareTextScript = new PrepareWithTemplate(propertiesContext.FolderSet, "Templates\\script-text-template.cs");
            _prepareEqualTextScript = new PrepareWithTemplate(propertiesContext.FolderSet, "Templates\\script-equal-text-template.cs");
        }

        /// <summary>
        /// Gives the parser a context label built from the page file name, e.g. text script on
        /// 'index.htm'.
        /// </summary>
        public bool EmitContent(Page page, HtmlBuilder html, string text)
        {
            // Parse the text into a list of mixed text and script items.
            MixedContent items = new MixedContent(text, string.Format("text script on '{0}'", page.FileName));

            return ProcessItems(items, page, html);
        }

        /// <summary>
        /// Used where there is no page: the caller supplies the context label, and the ScriptSite
        /// receives a null output context.
        /// </summary>
        public bool EmitContent(HtmlBuilder html, string text, string context)
        {
            // Parse the text into a list of mixed text and script items.
            MixedContent items = new MixedContent(text, context);

            return ProcessItems(items, null, html);
        }

        private bool ProcessItems(MixedContent items, Page? page, HtmlBuilder html)
        {
            bool hasScriptFunction = false;
            try
            {
                ScriptSite site = new ScriptSite(_pc, html.IsXHtml, page?.OutputContext);
                ScriptManager.Context.Push(new ScriptContext(site, page, html));

                foreach (IMixedContentItem item in items)
                {
                    switch (item.ItemType)
                    {
                        case MixedContentItemType.Plain:
                            item.AppendToStringBuilder(html.StringBuilder);
                            break;

                        case MixedContentItemType.DirectScript:
                            string scriptText = site.GetValue(item.ToString());
                            html.Append(scriptText);
                            hasScriptFunction = true;
                            break;

                        case MixedContentItemType.ExpressionScript:
                            RenderScriptItem(item, _prepareTextScript);
                            hasScriptFunction = true;
                            break;

                        case MixedContentItemType.EqtScript:
                            RenderScriptItem(item, _prepareEqualTextScript);
                            hasScriptFunction = true;
                            break;

                        default:
                            throw new NotImplementedException(string.Format("Unrecognized MixedContentItemType '{0}'", item.ItemType.ToString()));
                    }
                }
            }
            finally
            {
                ScriptManager.Context.Pop();
            }

            // True when at least one script item was present, even if it produced no text; content
            // with only plain items returns false.
            return hasScriptFunction;
        }

        private void RenderScriptItem(IMixedContentItem item, PrepareWithTemplate preparer)
        {
            // Get the text script object for this item.
            IScriptText script = ScriptManager.GetTextScript(item.ToString(), preparer, item.Name);

            ScriptManager.ApplyContext(script, null);

            try
            {
                // Generate the text, if any.
                script.EmitHtml();
            }
            catch (Exception ex)
            {
                // Only failures inside EmitHtml are wrapped: the localized message is formatted
                // with the script source and the inner message, and the original exception is kept
                // as the inner exception.
                throw new Exception(string.Format(_pc.GetName("ui.error-in-script"), item.ToString(), ex.Message), ex);
            }
        }
    }
}
