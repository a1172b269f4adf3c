/*
 * Turns a name followed by '(' into a function call, reading the arguments and leaving the
 * building of the node to the adapter.
 */
using System.Collections.Generic;
using CalnoVia.VariableExpression.Expressions;
using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression.Parselets
{
    /// <summary>
    /// A function call <c>name(a, b, ...)</c>; the adapter makes the function.
    /// </summary>
    public class CallParselet : IInfixParselet
    {
        /// <summary>
        /// Call has the highest binding power, so in -f(x) the call takes f before the prefix minus
        /// finishes its operand.
        /// </summary>
        public int BindingPower => CalnoVia.VariableExpression.BindingPower.Call;

        public IExpression Parse(Parser parser, IExpression left, Token token)
        {
            if (left is not Identifier function)
                throw new ParserException($"Function name expected before '(' after {left}");

            var parameters = new List<IExpression>();
            if (!parser.Match(TokenType.RightParen))
            {
                do
                {
                    // Each argument is parsed from power 0, so it ends only at a token that has no
                    // infix parselet.
                    parameters.Add(parser.ParseExpression(0));
                } while (parser.Match(TokenType.Comma));
                parser.Consume(TokenType.RightParen);
            }
            return parser.Adapter.GetFunction(parser.Adapter, function.Name, parameters);
        }
    }
}
