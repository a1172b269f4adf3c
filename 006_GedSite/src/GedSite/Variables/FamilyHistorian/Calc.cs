/*
 * Evaluates a single parameter as an integer and exposes it to the formatter as a number, as text,
 * or as a truth value where any nonzero result is true. The conversion, including parsing numeric
 * text, is done by FamilyHistorianParameters.GetInteger, which throws ArgumentException when the
 * value cannot be read as an integer.
 */
using System.Collections.Generic;
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables.FamilyHistorian
{
    class Calc : IFunction
    {
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'Calc()'";

        public ExpressionType ExpressionType
        {
            get { return ExpressionType.Integer; }
        }

        public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters) != 0;
        }

        public int CallInteger(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters);
        }

        /// <summary>
        /// The decimal text of an int is never empty, so the number is always appended and true
        /// returned.
        /// </summary>
        public bool CallOuter(FormatterContext context, List<IExpression> parameters)
        {
            string result = GetResult(context, parameters).ToString();
            bool found = !result.IsNullOrEmpty();
            if (found) context.StringBuilder.Append(result);
            return found;
        }

        public string CallString(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters).ToString();
        }

        private static int GetResult(FormatterContext context, List<IExpression> parameters)
        {
            if (parameters.Count != 1) throw new ParserException(kMissingOrInvalid);

            return FamilyHistorianParameters.GetInteger(context, parameters[0]);
        }
    }
}
