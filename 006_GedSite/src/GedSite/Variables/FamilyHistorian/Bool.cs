/*
 * Turns one parameter into a truth value, which the formatter can read as a boolean, as 1 or 0, or
 * as the text "Y" or "N". Every entry point goes through GetResult, which checks the parameter
 * count and hands the conversion to FamilyHistorianParameters.GetBoolean.
 */
using System;
using System.Collections.Generic;
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables.FamilyHistorian
{
    class Bool : IFunction
    {
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'Bool()'";

        public ExpressionType ExpressionType
        {
            get { return ExpressionType.Boolean; }
        }

        public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters);
        }

        public int CallInteger(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters) ? 1 : 0;
        }

        /// <summary>
        /// Always appends "Y" or "N" and reports success, so a false result still produces output.
        /// </summary>
        public bool CallOuter(FormatterContext context, List<IExpression> parameters)
        {
            context.StringBuilder.Append(CallString(context, parameters));
            return true;
        }

        public string CallString(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters) ? "Y" : "N";
        }

        private static bool GetResult(FormatterContext context, List<IExpression> parameters)
        {
            // Any count other than exactly one is a parse error.
            if (parameters.Count != 1) throw new ParserException(kMissingOrInvalid);

            return FamilyHistorianParameters.GetBoolean(context, parameters[0]);
        }
    }
}
