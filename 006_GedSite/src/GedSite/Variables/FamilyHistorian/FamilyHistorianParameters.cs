/*
 * Converts a parsed expression to a boolean, an integer or a string for the function
 * implementations. Each method first checks the expression's declared ExpressionType and reads the
 * typed value when the expression implements the matching interface; otherwise it falls back to
 * ValueAsString and converts that text. Because the conversion follows the declared type, the same
 * value can read differently: a boolean expression gives "1" or "0" here, even though Bool writes
 * "Y" or "N" when emitted.
 */
using System;
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables.FamilyHistorian
{
    class FamilyHistorianParameters
    {
        private const string kIntExpected = "Expected integer parameter";

        internal static bool GetBoolean(FormatterContext context, IExpression expr)
        {
            switch (expr.ExpressionType)
            {
                case ExpressionType.Boolean:
                    var booleanExpression = expr as CalnoVia.VariableExpression.Expressions.IBooleanExpression;
                    if (booleanExpression != null) return booleanExpression.ValueAsBoolean;
                    break;

                case ExpressionType.Integer:
                    var integerExpression = expr as CalnoVia.VariableExpression.Expressions.IIntegerExpression;
                    if (integerExpression != null) return integerExpression.ValueAsInteger != 0;
                    break;
            }
            // For text, any non-empty value is true, so the text "0" counts as true while the
            // integer 0 counts as false.
            return !expr.ValueAsString.IsNullOrEmpty();
        }

        internal static int GetInteger(FormatterContext context, IExpression expr)
        {
            int value;

            switch (expr.ExpressionType)
            {
                case ExpressionType.Boolean:
                    var booleanExpression = expr as CalnoVia.VariableExpression.Expressions.IBooleanExpression;
                    if (booleanExpression != null) return booleanExpression.ValueAsBoolean ? 1 : 0;
                    break;

                case ExpressionType.Integer:
                    var integerExpression = expr as CalnoVia.VariableExpression.Expressions.IIntegerExpression;
                    if (integerExpression != null) return integerExpression.ValueAsInteger;
                    break;
            }
            // Int32.TryParse with default styles accepts surrounding whitespace and a sign, so "
            // -12 " gives -12, while "12.5" or an empty value throws ArgumentException.
            if (Int32.TryParse(expr.ValueAsString, out value)) return value;
            throw new ArgumentException(kIntExpected);
        }

        internal static string GetString(FormatterContext context, IExpression expr)
        {
            switch (expr.ExpressionType)
            {
                case ExpressionType.Boolean:
                    var booleanExpression = expr as CalnoVia.VariableExpression.Expressions.IBooleanExpression;
                    if (booleanExpression != null) return booleanExpression.ValueAsBoolean ? "1" : "0";
                    break;

                case ExpressionType.Integer:
                    var integerExpression = expr as CalnoVia.VariableExpression.Expressions.IIntegerExpression;
                    if (integerExpression != null) return integerExpression.ValueAsInteger.ToString();
                    break;
            }
            return expr.ValueAsString;
        }
    }
}
