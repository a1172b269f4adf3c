/*
 * Renders one person's image as HTML once, when the handler is constructed, and emits the stored
 * result on every call. The constructor parses the options, which also picks the person ID, builds
 * the HTML with UserItemImagePerson.EmitImage and keeps it. Emit only appends that string.
 */
#region
using System;
using GedSite.ExhibitHandlers;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
#endregion
namespace GedSite.Variables;

internal sealed class PersonImageVariableHandler : IVariableHandler
{
    private int _personId;
    private readonly string _value;

    public PersonImageVariableHandler(
        FormatterContext context,
        string parameters
    )
    {
        Handler = this;
        var variableContext = context.AppContext as VariableContext;
        var outputContext = variableContext!.OutputContext;
        // GetImageRenderOptions sets _personId as a side effect, so it must run before the
        // EmitImage call that reads it.
        var imageRenderOptions = GetImageRenderOptions(context, parameters);
        if(imageRenderOptions is null)
        {
            // When the person ID cannot be parsed, nothing is rendered and Emit reports false.
            _value = string.Empty;
        }
        else
        {
            var htmlBuilder = new HtmlBuilder();
            UserItemImagePerson.EmitImage(outputContext, htmlBuilder, _personId, imageRenderOptions);
            _value = (htmlBuilder.ToString());
        }
    }

    public IVariableHandler Handler { get; }

    public bool IncludePrefix { get; set; }

    public bool Emit(
        FormatterContext context,
        string? parameters
    )
    {
        context.StringBuilder.Append(_value);
        // Returns true only when the image HTML is non-empty.
        return (!string.IsNullOrEmpty(_value));
    }

    private ImageRenderOptions? GetImageRenderOptions(
        FormatterContext context,
        string parameters
    )
    {
        // The defaults, in order, are: person ID 0, width 200, height 250, "left", CSS class, link
        // flag and caption flag. For example, "42:300" renders person 42 at width 300 and height
        // 250.
        var parameterParts = new string[7] { "0", "200", "250", "left", "", "T", "T" };
        for(var i = 0; i < parameterParts.Length; i++)
        {
            var tuple = parameters.SplitAt(':', '\\');
            if(!string.IsNullOrEmpty(tuple.Item1))
            {
                parameterParts[i] = tuple.Item1;
            }
            parameters = tuple.Item2;
        }
        if(string.IsNullOrEmpty(parameterParts[0].Trim()))
        {
            parameterParts[0] = "0";
        }
        if(!int.TryParse(parameterParts[0], out _personId))
        {
            return (null);
        }
        var variableContext = context.AppContext as VariableContext;
        var outputContext = variableContext!.OutputContext;
        // An ID of zero or less, including the default and a blank first part, means the page's
        // subject.
        if(_personId <= 0)
        {
            _personId = outputContext.Subject.ID;
        }
        // The person's page link becomes the image's href.
        var fullHRef = outputContext.PersonLink.GetFullHRef(_personId);
        if(!int.TryParse(parameterParts[1], out var width))
        {
            width = 200;
        }
        if(!int.TryParse(parameterParts[2], out var height))
        {
            height = 250;
        }
        var link = true;
        if(!string.IsNullOrEmpty(parameterParts[5]))
        {
            link = !("TtYyLl".IndexOf(parameterParts[5][0]) == -1);
        }
        var caption = true;
        if(!string.IsNullOrEmpty(parameterParts[6]))
        {
            caption = !("TtYyCc".IndexOf(parameterParts[6][0]) == -1);
        }
        return (new ImageRenderOptions(parameterParts[3], width, height, fullHRef, parameterParts[4], link, caption));
    }
}
