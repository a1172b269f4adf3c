using CalnoVia.VariableExpression.Expressions;

namespace CalnoVia.VariableExpression.Parselets
{
    /// <summary>
    /// A name: a data reference, a keyword parameter, or the name of a called function.
    /// </summary>
    public class NameParselet : IPrefixParselet
    {
        public IExpression Parse(Parser parser, Token token)
        {
            return new Identifier(parser.Adapter, token.Text);
        }
    }
}
