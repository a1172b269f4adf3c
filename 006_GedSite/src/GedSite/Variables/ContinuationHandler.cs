/*
 * Implements a variable that appends no text, ignores its parameters, and always returns true from
 * Emit.
 */
using CalnoVia.VariableFormatter;

namespace GedSite.Variables;

internal sealed class ContinuationHandler : IVariableHandler
{
    public ContinuationHandler(FormatterContext context, string parameters)
    {
        Handler = this;
    }

    public IVariableHandler Handler { get; }

    public bool IncludePrefix { get; set; }

    public bool Emit(FormatterContext context, string parameters)
    {
        return true;
    }
}
