/*
 * Produces a person's image as HTML, or in test mode a "T" flag telling whether the person has a
 * primary image file. The constructor parses the colon-separated options once into
 * ImageRenderOptions and the test flag. GetPersonValue then either checks the primary image
 * through the exhibits handler or renders the image with UserItemImagePerson.EmitImage into a
 * fresh HtmlBuilder.
 */
#region
using System;
using System.Reflection;
using GedSite.ExhibitHandlers;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using static CalnoVia.Genealogy.Database;
#endregion
namespace GedSite.Variables;

internal sealed class PersonImageHandler : PersonValueHandler
{
    private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
    private readonly ImageRenderOptions? _imageRenderOptions;
    private bool _testPrimaryPresent;

    public PersonImageHandler(
        FormatterContext context,
        string parameters
    )
        : base(
            context,
            parameters
        )
    {
        _imageRenderOptions = GetImageRenderOptions(parameters);
    }

    public override string? GetPersonValue(
        FormatterContext context,
        Participant participant
    )
    {
        // Test mode is set only when the first option is exactly "T" or "t".
        if(_testPrimaryPresent)
        {
            return (GetImageTest(context, participant));
        }
        return (GetImage(context, participant));
    }

    private string? GetImageTest(
        FormatterContext context,
        Participant participant
    )
    {
        // The ID is looked up again in People; an unknown ID is logged and gives an empty result.
        var person = People.GetItemOrNull(participant.Person.ID);
        if(person is null)
        {
            log.Error($"Invalid person ID '{participant.Person.ID}' emitting person image");
            return (string.Empty);
        }
        var variableContext = context.AppContext as VariableContext;
        var imageExhibit = variableContext!.OutputContext.ExhibitsHandler.GetPrimaryImage(person);
        if(imageExhibit is null)
        {
            return (string.Empty);
        }
        if(!imageExhibit.FileExists())
        {
            return (string.Empty);
        }
        // The result is non-empty only when a primary image exists and its file is present, so a
        // template can test for it.
        return ("T");
    }

    private string? GetImage(
        FormatterContext context,
        Participant participant
    )
    {
        if(_imageRenderOptions is null)
        {
            return (string.Empty);
        }
        var variableContext = context.AppContext as VariableContext;
        var outputContext = variableContext!.OutputContext;
        var htmlBuilder = new HtmlBuilder();
        UserItemImagePerson.EmitImage(outputContext, htmlBuilder, participant.Person.ID, _imageRenderOptions);
        return (htmlBuilder.ToString());
    }

    private ImageRenderOptions? GetImageRenderOptions(
        string parameters
    )
    {
        // The option defaults, in order, are: width 100, height 125, "left", CSS class, link flag
        // and caption flag.
        var parameterParts = new string[6] { "100", "125", "left", "", "T", "T" };
        for(var i = 0; i < parameterParts.Length; i++)
        {
            // Each pass takes the text before the next ':' and keeps the rest. An empty or missing
            // part keeps its default; e.g. "150::right" gives width 150, height 125 and "right".
            var tuple = parameters.SplitAt(':', '\\');
            if(!tuple.Item1.IsNullOrEmpty())
            {
                parameterParts[i] = tuple.Item1;
            }
            parameters = tuple.Item2;
        }
        if(parameterParts[0].Length == 1
        &&"Tt".IndexOf(parameterParts[0]) != -1)
        {
            _testPrimaryPresent = true;
        }
        // A non-numeric width, such as the test flag "T", falls back to 100.
        if(!int.TryParse(parameterParts[0], out var width))
        {
            width = 100;
        }
        if(!int.TryParse(parameterParts[1], out var height))
        {
            height = 125;
        }
        // Widths above kMinScaleWidth add "gs-img-scaled" to the user's class. Trim drops the
        // extra space when either part is empty.
        var cssClass = (parameterParts[3] + " " + (width <= UserItemImagePerson.kMinScaleWidth ? "" : "gs-img-scaled")).Trim();
        var link = true;
        if(!parameterParts[4].IsNullOrEmpty())
        {
            // Only the first character counts: T, Y or L in any case means link, and any other
            // non-empty value turns linking off.
            link = !("TtYyLl".IndexOf(parameterParts[4][0]) == -1);
        }
        var caption = true;
        if(!parameterParts[5].IsNullOrEmpty())
        {
            caption = !("TtYyCc".IndexOf(parameterParts[5][0]) == -1);
        }
        return (new ImageRenderOptions(parameterParts[2], width, height, "", cssClass, link, caption));
    }
}
