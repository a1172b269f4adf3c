/*
 * Sets up the expression parser for template expressions by registering a parselet for each token
 * type. Names, integers, strings and parenthesised groups are the operands, followed by the
 * logical, conditional, call, prefix and binary operators. Precedence comes from the BindingPower
 * constants passed in. The helper methods differ only in which parselet they create and in the
 * flag they pass for binary operators.
 */
using CalnoVia.VariableExpression;
using CalnoVia.VariableExpression.Parselets;

namespace GedSite.Variables.FamilyHistorian
{
    public class ExpressionParser : Parser
    {
        public ExpressionParser(IAdapter adapter)
            : base(adapter)
        {
            this.Register(TokenType.Name, new NameParselet());
            this.Register(TokenType.Int, new IntegerParselet());
            // LeftParen is registered with both a group parselet and a call parselet, so the same
            // token serves for grouping and for function calls.
            this.Register(TokenType.LeftParen, new GroupParselet());
            this.Register(TokenType.String, new StringParselet());

            this.Register(TokenType.And, new LogicalParselet(BindingPower.Logical));
            this.Register(TokenType.Or, new LogicalParselet(BindingPower.Logical));
            this.Register(TokenType.Question, new ConditionalParselet());
            this.Register(TokenType.LeftParen, new CallParselet());

            this.Prefix(TokenType.Plus, BindingPower.Prefix);
            this.Prefix(TokenType.Minus, BindingPower.Prefix);
            // Tilde is registered like Plus and Minus: as a prefix operator here and as a
            // sum-level infix operator below.
            this.Prefix(TokenType.Tilde, BindingPower.Prefix);
            this.Prefix(TokenType.Bang, BindingPower.Prefix);
            this.Prefix(TokenType.Not, BindingPower.Prefix);

            this.InfixLeft(TokenType.Plus, BindingPower.Sum);
            this.InfixLeft(TokenType.Minus, BindingPower.Sum);
            this.InfixLeft(TokenType.Tilde, BindingPower.Sum);

            this.InfixLeft(TokenType.Star, BindingPower.Product);
            this.InfixLeft(TokenType.Slash, BindingPower.Product);

            // Comparison operators go through InfixRight, which passes true, where InfixLeft
            // passes false for the sum and product operators.
            this.InfixRight(TokenType.Less, BindingPower.Comparison);
            this.InfixRight(TokenType.Greater, BindingPower.Comparison);
            this.InfixRight(TokenType.LessEqual, BindingPower.Comparison);
            this.InfixRight(TokenType.GreaterEqual, BindingPower.Comparison);
            this.InfixRight(TokenType.EqualEqual, BindingPower.Comparison);
            this.InfixRight(TokenType.BangEqual, BindingPower.Comparison);
        }

        public void Postfix(TokenType token, int bindingPower)
        {
            this.Register(token, new PostfixOperatorParselet(bindingPower));
        }

        public void Prefix(TokenType token, int bindingPower)
        {
            this.Register(token, new PrefixOperatorParselet(bindingPower));
        }

        public void InfixLeft(TokenType token, int bindingPower)
        {
            this.Register(token, new BinaryOperatorParselet(bindingPower, false));
        }

        public void InfixRight(TokenType token, int bindingPower)
        {
            this.Register(token, new BinaryOperatorParselet(bindingPower, true));
        }
    }
}
