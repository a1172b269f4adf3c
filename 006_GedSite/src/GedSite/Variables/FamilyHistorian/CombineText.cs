/*
 * Returns prefix + value + suffix when the value text is non-empty, and otherwise returns a
 * default text. It takes two to four parameters: prefix, value, an optional suffix and an optional
 * default, and a missing suffix or default counts as an empty string. The suffix and default
 * expressions are captured into fields on the first call and reused afterwards. Each EmitFunction
 * builds its own instance, so those fields belong to a single call site.
 */
using System;
using System.Collections.Generic;
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;
using CalnoVia.VariableExpression.Expressions;

namespace GedSite.Variables.FamilyHistorian
{
    class CombineText : IFunction
    {
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'CombineText()'";

        private IExpression _prefix;
        private IExpression _suffix;
        private IExpression _default;

        public ExpressionType ExpressionType
        {
            get { return ExpressionType.Text; }
        }

        /// <summary>
        /// True when the combined text or the default text is non-empty.
        /// </summary>
        public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
        {
            string value = GetResult(context, parameters);
            return !value.IsNullOrEmpty();
        }

        public int CallInteger(FormatterContext context, List<IExpression> parameters)
        {
            throw new UnsupportedException(kMissingOrInvalid);
        }

        public bool CallOuter(FormatterContext context, List<IExpression> parameters)
        {
            string value = GetResult(context, parameters);
            bool found = !value.IsNullOrEmpty();
            if (found) context.StringBuilder.Append(value);
            return found;
        }

        public string CallString(FormatterContext context, List<IExpression> parameters)
        {
            return GetResult(context, parameters);
        }

        /// <summary>
        /// Example: prefix "(", value "1850" and suffix ")" give "(1850)". With an empty value the
        /// prefix and suffix are not evaluated, and the default text, or "", is returned.
        /// </summary>
        private string GetResult(FormatterContext context, List<IExpression> parameters)
        {
            if (parameters.Count < 2 || parameters.Count > 4) throw new ParserException(kMissingOrInvalid);

            // _prefix marks that the fields have been filled; the prefix itself is still read from
            // parameters[0] on each call.
            if (_prefix == null) InitializeParameters(parameters);

            string postfix = FamilyHistorianParameters.GetString(context, parameters[1]);
            if (postfix.IsNullOrEmpty()) return FamilyHistorianParameters.GetString(context, _default);
            string prefix = FamilyHistorianParameters.GetString(context, parameters[0]);
            string suffix = FamilyHistorianParameters.GetString(context, _suffix);
            return prefix + postfix + suffix;
        }

        private void InitializeParameters(List<IExpression> parameters)
        {
            _prefix = parameters[0];
            if (parameters.Count > 2)
            {
                _suffix = parameters[2];
            }
            else
            {
                _suffix = new StringValue(String.Empty);
            }
            if (parameters.Count > 3)
            {
                _default = parameters[3];
            }
            else
            {
                _default = new StringValue(String.Empty);
            }
        }
    }
}
