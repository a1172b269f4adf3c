using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression.Expressions
{
    /// <summary>
    /// An expression that gives a whole number (ExpressionType.Integer).
    /// </summary>
    public interface IIntegerExpression : IExpression
    {
        int ValueAsInteger { get; }

        int GetValueAsInteger(FormatterContext context);
    }
}
