/*
 * Chooses between two branches by the condition, read through AsBoolean, and evaluates only the
 * chosen branch.
 */
using System.Text;
using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression.Expressions
{
    /// <summary>
    /// <c>condition ? a : b</c>.
    /// </summary>
    public class ConditionalExpression : Expression
    {
        private readonly IExpression _condition;
        private readonly IExpression _thenBranch;
        private readonly IExpression _elseBranch;

        public ConditionalExpression(IExpression condition, IExpression thenBranch, IExpression elseBranch)
        {
            _condition = condition;
            _thenBranch = thenBranch;
            _elseBranch = elseBranch;
        }

        /// <summary>
        /// When the branches declare different types the node falls back to String, so c ? 5 : "x"
        /// gives "5" or "x" as text.
        /// </summary>
        public override ExpressionType ExpressionType =>
            _thenBranch.ExpressionType == _elseBranch.ExpressionType ? _thenBranch.ExpressionType : ExpressionType.String;

        public override void Print(StringBuilder sb)
        {
            sb.Append('(');
            _condition.Print(sb);
            sb.Append(" ? ");
            _thenBranch.Print(sb);
            sb.Append(" : ");
            _elseBranch.Print(sb);
            sb.Append(')');
        }

        protected override object Evaluate(FormatterContext context)
        {
            var branch = AsBoolean(_condition, context) ? _thenBranch : _elseBranch;
            // The chosen branch is converted to the node's declared type, not its own, so with
            // mixed branches a true Boolean branch comes out as "1".
            return ExpressionType switch
            {
                ExpressionType.Boolean => AsBoolean(branch, context),
                ExpressionType.Integer => AsInteger(branch, context),
                _ => AsString(branch, context)
            };
        }
    }
}
