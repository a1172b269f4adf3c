using System.Collections.Generic;
using CalnoVia.VariableExpression.Parselets;
using CalnoVia.VariableFormatter;

namespace CalnoVia.VariableExpression
{
    /// <summary>
    /// A Pratt parser: each token type has a prefix parselet (a token that starts an expression) and
    /// may have an infix parselet (a token that follows an expression, with a binding power).
    /// A derived class registers the parselets of its language.
    /// </summary>
    public class Parser
    {
        private readonly Dictionary<TokenType, IPrefixParselet> _prefixParselets = new();
        private readonly Dictionary<TokenType, IInfixParselet> _infixParselets = new();
        private ITokens _tokens = null!;

        public Parser(IAdapter adapter)
        {
            Adapter = adapter;
        }

        /// <summary>
        /// Gets the adapter that makes the function calls of the parsed expressions.
        /// </summary>
        public IAdapter Adapter { get; }

        public void Register(TokenType tokenType, IPrefixParselet parselet)
        {
            _prefixParselets[tokenType] = parselet;
        }

        public void Register(TokenType tokenType, IInfixParselet parselet)
        {
            _infixParselets[tokenType] = parselet;
        }

        /// <summary>
        /// Parses all the tokens as one expression.
        /// </summary>
        public IExpression ParseExpression(ITokens tokens)
        {
            _tokens = tokens;
            var expression = ParseExpression(0);
            if (tokens.NextTokenType != TokenType.Eof)
                throw new ParserException($"Unexpected '{Consume().Text}' after {expression}");
            return expression;
        }

        /// <summary>
        /// Parses an expression whose operators bind tighter than <paramref name="bindingPower"/>.
        /// </summary>
        public IExpression ParseExpression(int bindingPower)
        {
            var token = Consume();
            if (!_prefixParselets.TryGetValue(token.Type, out var prefix))
                throw new ParserException($"Unexpected '{token.Text}'");

            var left = prefix.Parse(this, token);
            while (bindingPower < NextBindingPower())
            {
                token = Consume();
                left = _infixParselets[token.Type].Parse(this, left, token);
            }
            return left;
        }

        /// <summary>
        /// Reads the next token if it has the expected type.
        /// </summary>
        public bool Match(TokenType expected)
        {
            if (_tokens.NextTokenType != expected)
                return false;
            Consume();
            return true;
        }

        /// <summary>
        /// Reads the next token, which must have the expected type.
        /// </summary>
        public Token Consume(TokenType expected)
        {
            if (_tokens.NextTokenType != expected)
                throw new ParserException($"Expected '{expected.Symbol()}'");
            return Consume();
        }

        public Token Consume()
        {
            return _tokens.GetNextToken() ?? throw new ParserException("Unexpected end of expression");
        }

        private int NextBindingPower()
        {
            return _infixParselets.TryGetValue(_tokens.NextTokenType, out var infix) ? infix.BindingPower : 0;
        }
    }
}
