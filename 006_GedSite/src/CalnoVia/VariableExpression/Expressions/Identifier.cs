using System.Text;
using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression.Expressions
{
    /// <summary>
    /// A name in an expression: a data reference (already mapped to a variable) or a keyword.
    /// Its value is the variable's text, which the adapter formats at formatting time.
    /// </summary>
    public class Identifier : Expression
    {
        private readonly IAdapter _adapter;

        public Identifier(IAdapter adapter, string name)
        {
            _adapter = adapter;
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Gets or sets the variable handler that formats this identifier, found on first use.
        /// </summary>
        public IVariableHandler? Handler { get; set; }

        public override ExpressionType ExpressionType => ExpressionType.String;

        public override void Print(StringBuilder sb)
        {
            sb.Append(Name);
        }

        protected override object Evaluate(FormatterContext context)
        {
            return _adapter.GetValue(this);
        }
    }
}
