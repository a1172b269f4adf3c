/*
 * Reads a named field, optionally narrowed by a qualifier, by building an Identifier expression
 * and evaluating it as text. The first parameter supplies the field name through
 * GetIdentifierName, and the second supplies a qualifier constant that is looked up through the
 * adapter's resolver. The identifier is built once and reused on later calls. Without an Adapter
 * there is no resolver and the qualifier is dropped, and only text results are supported.
 */
using System.Collections.Generic;
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables.FamilyHistorian
{
    class FieldText : IFunction
    {
        private const string kMissingOrInvalid = "Missing or Invalid parameters for 'FieldText()'";

        private readonly IAdapter _adaptor;
        private readonly IIdentifierResolver _resolver;
        /// <summary>
        /// Stays null until the first evaluation, then holds the identifier used for every later
        /// call.
        /// </summary>
        private IExpression _dataRef;

        public FieldText(IAdapter adaptor)
        {
            _adaptor = adaptor;
            var adapter = adaptor as Adapter;
            if (adapter != null) _resolver = adapter.Resolver;
        }

        public ExpressionType ExpressionType
        {
            get { return ExpressionType.Text; }
        }

        public bool CallBoolean(FormatterContext context, List<IExpression> parameters)
        {
            throw new UnsupportedException(kMissingOrInvalid);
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

        private string GetResult(FormatterContext context, List<IExpression> parameters)
        {
            if (parameters.Count != 2) throw new ParserException(kMissingOrInvalid);

            if (_dataRef == null) InitializeParameters(context, parameters);

            return FamilyHistorianParameters.GetString(context, _dataRef);
        }

        private void InitializeParameters(FormatterContext context, List<IExpression> parameters)
        {
            string qualifier = FamilyHistorianParameters.GetString(context, parameters[1]);
            qualifier = ConvertDatReferenceConstant(qualifier);

            string name = parameters[0].GetIdentifierName(context);
            // With qualifier "Q" the identifier becomes name + ":Q"; an empty qualifier leaves the
            // bare name.
            if (!qualifier.IsNullOrEmpty()) name = name + ":" + qualifier;
            _dataRef = new CalnoVia.VariableExpression.Expressions.Identifier(_adaptor, name);
        }

        private string ConvertDatReferenceConstant(string constant)
        {
            if (_resolver == null) return string.Empty;

            // Surrounding single quotes are removed before resolving, and only the second item of
            // the resolved text split at ':' is kept as the qualifier.
            return _resolver.Resolve(constant.RemoveQuotes('\'')).SplitAt(':').Item2;
        }
    }
}
