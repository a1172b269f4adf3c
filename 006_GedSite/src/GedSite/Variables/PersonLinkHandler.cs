/*
 * Produces a link to a person, the bare href, or just the name. The constructor parses flags and
 * an optional person ID with link text, and when the ID resolves it builds the result once into
 * _value. Emit writes _value, or, when it is empty, falls back to the current page subject,
 * computed at emit time.
 */
#region
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using static CalnoVia.Genealogy.Database;
#endregion
namespace GedSite.Variables;

internal sealed class PersonLinkHandler : IVariableHandler
{
    private readonly string _value;
    private bool _hrefOnly;
    private bool _noParent;

    public PersonLinkHandler(
        FormatterContext context,
        string parameters
    )
    {
        Handler = this;
        _value = string.Empty;
        var textOnly = false;
        var text = "";
        var personId = 0;
        var idFound = false;
        // Parameters are read one code at a time. "H" asks for the href only, "T" asks for the
        // text only and cancels "H", and "NP" strips a leading "../". The first other code is
        // taken as the person ID and ends parsing, and whatever follows it is the link text.
        var codeAndParameters = new CodeAndParameters(parameters);
        while(codeAndParameters.Code.Length > 0)
        {
            var code = codeAndParameters.Code;
            switch(code)
            {
                case "H": {
                    _hrefOnly = true;
                    break;
                }
                case "T": {
                    textOnly = true;
                    _hrefOnly = false;
                    break;
                }
                case "NP": {
                    _noParent = true;
                    break;
                }
                default: {
                    idFound = true;
                    if(!int.TryParse(codeAndParameters.Code, out personId))
                    {
                        // A non-numeric ID leaves _value empty, so Emit falls back to the subject.
                        return;
                    }
                    text = codeAndParameters.Parameters;
                    break;
                }
            }
            if(idFound)
            {
                break;
            }
            codeAndParameters.Reset(codeAndParameters.Parameters);
        }
        var variableContext = context.AppContext as VariableContext;
        if(variableContext is not null)
        {
            var outputContext = variableContext.OutputContext;
            if(outputContext is not null)
            {
                var fullHRef = outputContext.PersonLink.GetFullHRef(personId);
                if(_hrefOnly)
                {
                    // For example, an href "../x.html" becomes "x.html".
                    if(_noParent && fullHRef.StartsWith("../"))
                    {
                        fullHRef = fullHRef.Substring(3, fullHRef.Length - 3);
                    }
                    _value = fullHRef;
                    return;
                }
                // Without explicit text, the person's formatted name is used; an ID missing from
                // People leaves _value empty.
                if(string.IsNullOrEmpty(text))
                {
                    if(!People.TryGetItem(personId, out var person))
                    {
                        return;
                    }
                    text = person.Name.Format(null);
                }
                // The text is emitted without a link when "T" was given or the person has no href.
                if(textOnly || string.IsNullOrEmpty(fullHRef))
                {
                    _value = text;
                    return;
                }
                var htmlBuilder = new HtmlBuilder();
                htmlBuilder.TagOpenStart("a").Attribute("href", fullHRef).
                            TagOpenEnd().Append(text).
                            TagClose();
                _value = htmlBuilder.ToString();
            }
        }
    }

    public IVariableHandler Handler { get; }

    public bool IncludePrefix { get; set; }

    public bool Emit(
        FormatterContext context,
        string? parameters
    )
    {
        // An empty _value means no usable ID was given or the lookup failed. The subject of the
        // current page is used instead, emitted as its href or its name.
        if(_value.IsNullOrEmpty())
        {
            var variableContext = context.AppContext as VariableContext;
            if(variableContext is null)
            {
                return (false);
            }
            var subject = variableContext.OutputContext.Subject;
            if(subject is null)
            {
                return (false);
            }
            if(_hrefOnly)
            {
                var fullHRef = variableContext.OutputContext.PersonLink.GetFullHRef(subject.ID);
                if(_noParent && fullHRef.StartsWith("../"))
                {
                    fullHRef = fullHRef.Substring(3, fullHRef.Length - 3);
                }
                context.StringBuilder.Append(fullHRef);
                return (!fullHRef.IsNullOrEmpty());
            }
            var name = subject.Name.Format(null);
            context.StringBuilder.Append(name);
            return (!name.IsNullOrEmpty());
        }
        context.StringBuilder.Append(_value);
        // A prepared value always reports success.
        return (true);
    }
}
