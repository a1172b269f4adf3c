using System.Collections.Generic;
using CalnoVia.VariableExpression;
using CalnoVia.VariableExpression.Expressions;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables.FamilyHistorian;

internal class Adapter : IAdapter
{
    public Adapter(IIdentifierResolver resolver)
    {
        Resolver = resolver;
    }

    /// <summary>
    /// Gets or sets the current context in use
    /// </summary>
    public FormatterContext Context { get; set; }

    /// <summary>
    /// Gets a resolver for name.prop tokens
    /// </summary>
    public IIdentifierResolver Resolver { get; }

    /// <summary>
    /// Return a function for a given name during expression parsing
    /// </summary>
    public IExpression GetFunction(IAdapter adapter, string name, List<IExpression> parameters)
    {
        return new EmitFunction(adapter, name, parameters);
    }

    /// <summary>
    /// Get the variable value for the identifier. This is called at formatting run time.
    /// </summary>
    /// <param name="identifier">identifier with a TextCode</param>
    /// <returns>Value of the variable for the parameter</returns>
    public string GetValue(Identifier identifier)
    {
        var varText = identifier.Name;
        identifier.Handler ??= Context.VariableDispatcher.GetItemHandler(Context, varText);

        var rewind = new OutputRewind(Context.StringBuilder);
        identifier.Handler.Emit(Context, varText);
        var retVal = CalnoVia.Text.EndOfSentence.RemoveSignalCharacters(rewind.GetNewText());
        rewind.Rewind();
        return retVal;
    }
}
