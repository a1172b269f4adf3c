/*
 * Turns anchor parameters into HTML once, at construction, and appends that stored text whenever
 * the variable is emitted. Emit reports whether anything was written. Both handlers look up
 * anchors through the output context of a VariableContext.
 */
using CalnoVia.Html;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables;

internal sealed class AnchorHandler : IVariableHandler
{
    private readonly string _anchorHtml;

    public AnchorHandler(FormatterContext context, string parameters)
    {
        Handler = this;

        // When AppContext is not a VariableContext, the field stays null. Appending null adds
        // nothing, and Emit then returns false.
        if (context.AppContext is VariableContext variableContext)
        {
            _anchorHtml = variableContext.OutputContext.Anchors.GetAnchorHtml(parameters);
        }
    }

    public IVariableHandler Handler { get; }

    public bool IncludePrefix { get; set; }

    public bool Emit(FormatterContext context, string parameters)
    {
        context.StringBuilder.Append(_anchorHtml);
        return !string.IsNullOrEmpty(_anchorHtml);
    }
}

internal sealed class AnchorLinkHandler : IVariableHandler
{
    private readonly string _value;

    public AnchorLinkHandler(FormatterContext context, string parameters)
    {
        Handler = this;
        _value = string.Empty;

        // Parameters read as key:label, for example "intro:See above". With no label, the value
        // stays empty and Emit returns false.
        var (key, label, _) = parameters.SplitAt(':', '\\');
        if (label.Length == 0) return;

        var variableContext = (context.AppContext as VariableContext)!;

        var href = variableContext.OutputContext.Anchors.GetHRef(key);
        // An unresolved key falls back to the bare label, so the text still appears without a
        // link.
        if (string.IsNullOrEmpty(href))
        {
            _value = label;
        }
        else
        {
            var htmlBuilder = new HtmlBuilder();

            htmlBuilder.TagOpen("a", HtmlUtility.GetHRefAttribute(href));
            htmlBuilder.Append(label);
            htmlBuilder.TagClose();
            htmlBuilder.ConditionalAppend('\u0003');

            _value = htmlBuilder.ToString();
        }
    }

    public IVariableHandler Handler { get; }

    public bool IncludePrefix { get; set; }

    public bool Emit(FormatterContext context, string parameters)
    {
        context.StringBuilder.Append(_value);
        return !string.IsNullOrEmpty(_value);
    }
}
