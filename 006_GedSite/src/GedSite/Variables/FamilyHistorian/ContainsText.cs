/*
 * Tests whether one text contains every space-separated word of another. For example, target "John
 * Henry Smith" with search "smith john" is true because IndexOfIgnoreCase finds each word. The
 * result can be read as a boolean, as 1 or 0, or as "1" or "0", and CallOuter returns the result
 * without appending anything.
 */
using System;
using System.Collections.Generic;
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables.FamilyHistorian
{
    class ContainsText : IFunction
    {
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'ContainsText()'";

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

        public bool CallOuter(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters);
        }

        public string CallString(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters) ? "1" : "0";
        }

        private static bool GetResult(FormatterContext context, List<IExpression> parameters)
        {
            if (parameters.Count < 2 || parameters.Count > 3) throw new ParserException(kMissingOrInvalid);
            
            var target = FamilyHistorianParameters.GetString(context, parameters[0]);
            // RemoveEmptyEntries drops runs of spaces, so a search text that is empty or all
            // spaces yields no words and the test returns true.
            var search = FamilyHistorianParameters.GetString(context, parameters[1]).Split(' ',StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < search.Length; i++)
            {
                if (target.IndexOfIgnoreCase(search[i]) == -1) return false;
            }
            return true;
        }
    }
}
