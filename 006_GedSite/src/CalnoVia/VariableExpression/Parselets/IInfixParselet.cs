namespace CalnoVia.VariableExpression.Parselets
{
    /// <summary>
    /// Parses the rest of an expression whose token follows the expression on its left.
    /// </summary>
    public interface IInfixParselet
    {
        int BindingPower { get; }

        IExpression Parse(Parser parser, IExpression left, Token token);
    }
}
