namespace CalnoVia.VariableExpression.Parselets
{
    /// <summary>
    /// Parses an expression that starts with a given token.
    /// </summary>
    public interface IPrefixParselet
    {
        IExpression Parse(Parser parser, Token token);
    }
}
