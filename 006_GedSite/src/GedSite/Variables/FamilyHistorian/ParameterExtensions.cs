/*
 * Extracts a variable name from a function parameter. A plain identifier gives its name, and a
 * function call whose function is an IVariableProvider first resolves its data reference, which
 * must happen before VariableName is read. Anything else raises ParserException quoting the
 * printed expression.
 */
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables.FamilyHistorian
{
    static class ParameterExtensions
    {
        public static string GetIdentifierName(this IExpression expr, FormatterContext context)
        {
            var identifier = expr as CalnoVia.VariableExpression.Expressions.Identifier;
            if (identifier != null) return identifier.Name;

            var emitFunction = expr as EmitFunction;
            if (emitFunction != null)
            {
                var provider = emitFunction.Function as IVariableProvider;
                if (provider != null)
                {
                    provider.ResolveDataReference(context, emitFunction.Parameters);
                    return provider.VariableName;
                }
            }

            var sb = new System.Text.StringBuilder();
            expr.Print(sb);
            throw new ParserException($"Invalid parameter: {sb}");
        }
    }
}
