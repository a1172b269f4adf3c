using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression.Expressions
{
    /// <summary>
    /// An expression that gives a yes/no value (ExpressionType.Boolean).
    /// </summary>
    public interface IBooleanExpression : IExpression
    {
        bool ValueAsBoolean { get; }

        bool GetValueAsBoolean(FormatterContext context);
    }
}
