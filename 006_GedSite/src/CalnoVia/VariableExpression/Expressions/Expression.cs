/*
 * Gives every expression node its three readings, each built on the single abstract Evaluate that
 * returns a bool, an int or a string. The public getters convert that raw result, and the
 * protected AsBoolean, AsInteger and AsString helpers read operands by their declared
 * ExpressionType, so subclasses do not convert by hand. The context-free properties pass null, and
 * the helpers then call the operand's context-free members in turn.
 */
using System.Text;
using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression.Expressions
{
    /// <summary>
    /// Base of the expression nodes: a node works out its value as a bool, an int or a string, and
    /// gives it as any of the three. A null context stands for the context the adapter holds.
    /// </summary>
    public abstract class Expression : IBooleanExpression, IIntegerExpression
    {
        public abstract ExpressionType ExpressionType { get; }

        public bool ValueAsBoolean => GetValueAsBoolean(null!);

        public int ValueAsInteger => GetValueAsInteger(null!);

        public string ValueAsString => GetValueAsString(null!);

        /// <summary>
        /// A string is true when it is non-empty, so "0" is true here while the int 0 is false; a
        /// null or non-string value counts as empty.
        /// </summary>
        public bool GetValueAsBoolean(FormatterContext context) => Evaluate(context) switch
        {
            bool b => b,
            int i => i != 0,
            var value => !string.IsNullOrEmpty(value as string)
        };

        /// <summary>
        /// Text that does not parse as an int, such as "abc" or "", gives 0.
        /// </summary>
        public int GetValueAsInteger(FormatterContext context) => Evaluate(context) switch
        {
            bool b => b ? 1 : 0,
            int i => i,
            var value => int.TryParse(value as string, out var i) ? i : 0
        };

        public string GetValueAsString(FormatterContext context) => Evaluate(context) switch
        {
            bool b => b ? "1" : "0",
            int i => i.ToString(),
            var value => value as string ?? string.Empty
        };

        public abstract void Print(StringBuilder sb);

        public override string ToString()
        {
            var sb = new StringBuilder();
            Print(sb);
            return sb.ToString();
        }

        /// <returns>the value as a bool, an int or a string</returns>
        protected abstract object Evaluate(FormatterContext context);

        // The values of operands, read as the operand's ExpressionType says (any IExpression, e.g. a function call)

        protected static bool AsBoolean(IExpression expression, FormatterContext context)
        {
            // Only the declared type selects a typed read. An operand declared Integer that does
            // not implement IIntegerExpression, and every String, Text or mixed type, goes through
            // text instead.
            if (expression.ExpressionType == ExpressionType.Boolean && expression is IBooleanExpression b)
                return context is null ? b.ValueAsBoolean : b.GetValueAsBoolean(context);
            if (expression.ExpressionType == ExpressionType.Integer && expression is IIntegerExpression i)
                return (context is null ? i.ValueAsInteger : i.GetValueAsInteger(context)) != 0;
            // Reading through text means "0" from a String operand is true, unlike an Integer
            // operand whose value is 0.
            return !string.IsNullOrEmpty(AsString(expression, context));
        }

        protected static int AsInteger(IExpression expression, FormatterContext context)
        {
            if (expression.ExpressionType == ExpressionType.Boolean && expression is IBooleanExpression b)
                return (context is null ? b.ValueAsBoolean : b.GetValueAsBoolean(context)) ? 1 : 0;
            if (expression.ExpressionType == ExpressionType.Integer && expression is IIntegerExpression i)
                return context is null ? i.ValueAsInteger : i.GetValueAsInteger(context);
            return int.TryParse(AsString(expression, context), out var value) ? value : 0;
        }

        protected static string AsString(IExpression expression, FormatterContext context)
        {
            if (expression.ExpressionType == ExpressionType.Boolean && expression is IBooleanExpression b)
                return (context is null ? b.ValueAsBoolean : b.GetValueAsBoolean(context)) ? "1" : "0";
            if (expression.ExpressionType == ExpressionType.Integer && expression is IIntegerExpression i)
                return (context is null ? i.ValueAsInteger : i.GetValueAsInteger(context)).ToString();
            // A null text from the operand becomes an empty string, so callers of AsString never
            // get null.
            return (context is null ? expression.ValueAsString : expression.GetValueAsString(context)) ?? string.Empty;
        }
    }
}
