/*
 * Writes the current page subject's ID as plain digits using the "#" custom format, so no group
 * separators appear. It ignores its parameters, and when there is no VariableContext or no subject
 * it writes nothing and returns false.
 */
#region
using CalnoVia.VariableFormatter;
using static CalnoVia.Genealogy.Database;
#endregion
namespace GedSite.Variables;

internal sealed class PersonIdTextCodeHandler : IVariableHandler
{
    public PersonIdTextCodeHandler(
        FormatterContext context,
        string parameters
    )
    {
        Handler = this;
    }

    public IVariableHandler Handler { get; }

    public bool IncludePrefix { get; set; }

    public bool Emit(
        FormatterContext context,
        string? parameters
    )
    {
        var variableContext = context.AppContext as VariableContext;
        if(variableContext is null)
        {
            return (false);
        }
        if(variableContext.OutputContext.Subject is null)
        {
            return (false);
        }
        context.StringBuilder.Append(variableContext.OutputContext.Subject.ID.ToString("#"));
        return (true);
    }
}
