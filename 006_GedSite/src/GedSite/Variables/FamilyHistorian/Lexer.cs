/*
 * Turns a function expression string into a list of tokens, then hands them to a parser one at a
 * time through ITokens. Tokenize must run first; it clears any earlier tokens and resets the
 * cursor. After that, GetNextToken consumes a token, NextTokenType peeks at the next one and
 * Rewind restarts from the first. GetNewToken looks at the first non-whitespace character to pick
 * the operator, word, quoted string, %-delimited name or integer scanner. %-delimited names are
 * replaced by the resolver's result.
 */
using CalnoVia.Text;
using CalnoVia.VariableExpression;
using System;
using System.Collections.Generic;
using System.Text;

namespace GedSite.Variables.FamilyHistorian;

public sealed class Lexer : ITokens
{
    /// <summary>
    /// Maps symbol text to a token type for every TokenType whose Symbol() is not "\0"; it holds
    /// both one- and two-character symbols.
    /// </summary>
    private readonly Dictionary<string, TokenType> _operators;
    private readonly IIdentifierResolver _resolver;
    private readonly List<Token> _tokens;
    private int _current;

    public Lexer(IIdentifierResolver identifierResolver)
    {
        _resolver = identifierResolver;
        _tokens = [];
        _current = -1;
        _operators = GetOperators();
    }

    private static Dictionary<string, TokenType> GetOperators()
    {
        var map = new Dictionary<string, TokenType>();
        foreach (var e in (TokenType[]) Enum.GetValues(typeof (TokenType)))
        {
            var s = e.Symbol();
            if (!s.Equals("\0"))
                map.Add(s, e);
        }
        return map;
    }

    public void Tokenize(string s)
    {
        if (_tokens.Count > 0)
            _tokens.Clear();
        _current = -1;
        var tp = new TextParser(s);
        while (!tp.EndOfText)
        {
            var token = GetNewToken(tp);
            if (token is not null)
                _tokens.Add(token);
        }
    }

    public Token? GetNextToken()
    {
        // Past the end the cursor stays where it is, so repeated calls keep returning null.
        if (_current + 1 >= _tokens.Count)
            return null;
        _current++;
        return _tokens[_current];
    }

    public TokenType NextTokenType
    {
        get
        {
            var next = _current + 1;
            if (next >= _tokens.Count)
                return TokenType.Eof;
            return _tokens[next].Type;
        }
    }

    public void Rewind()
    {
        _current = -1;
    }

    private Token? GetNewToken(TextParser tp)
    {
        tp.MovePastWhitespace();
        if (tp.EndOfText)
            return null;
        var c = tp.Peek();
        // An operator is first matched on a single character; TokenFromOperator then tries to
        // extend it with '='.
        if (_operators.TryGetValue(c.ToString(), out var tokenType))
        {
            tp.MoveAhead();
            return TokenFromOperator(tp, tokenType, c);
        }

        // This check comes after the operator lookup, so '%' starts a name only if it is not
        // itself an operator symbol.
        if (c == '%') // Identifier
            return GetTokenString(tp, c, TokenType.Identifier);
        if (char.IsLetter(c) || c == '_')
            return GetTokenIdentifier(tp);
        if (c == '"' || c == '\'')
            return GetTokenString(tp, c, TokenType.String);
        if (char.IsDigit(c))
            return GetTokenInteger(tp);
        throw new LexerException(GetErrorMessage(tp, $"unexpected character {c}"));
    }

    private Token TokenFromOperator(TextParser tp, TokenType tokenType, char c1)
    {
        var c2 = tp.Peek();
        // A following '=' is absorbed only when the two-character form is also in the map. For
        // example, '<' then '=' becomes one token only if "<=" is a known symbol; otherwise '<' is
        // returned alone and '=' is lexed next.
        if (c2 == '=')
        {
            var op = $"{c1}{c2}";
            if (_operators.TryGetValue(op, out var twoCharTokenType))
            {
                tp.MoveAhead();
                return new Token(twoCharTokenType, op);
            }
        }
        return new Token(tokenType, char.ToString(c1));
    }

    private static string GetErrorMessage(TextParser tp, string message)
    {
        if (tp.Position < tp.Length)
            return $"Error at {tp.Position} parsing function: {message}";
        return "Error parsing function: " + message;
    }

    private static Token GetTokenIdentifier(TextParser tp)
    {
        var p = tp.Position;
        while (!tp.EndOfText)
        {
            var c = tp.Peek();
            // Dots are allowed inside names, so a dotted path stays one identifier token.
            if (!(char.IsLetterOrDigit(c) || c == '_' || c == '.'))
                break;
            tp.MoveAhead();
        }
        var s = tp.Substring(p, tp.Position - p);
        // The words and, not and or are keywords in any letter case; every other word becomes an
        // identifier.
        if (s.EqualsIgnoreCase("and"))
            return new Token(TokenType.And, s);
        if (s.EqualsIgnoreCase("not"))
            return new Token(TokenType.Not, s);
        if (s.EqualsIgnoreCase("or"))
            return new Token(TokenType.Or, s);
        return new Token(TokenType.Identifier, s);
    }

    private static Token GetTokenInteger(TextParser tp)
    {
        var p = tp.Position;
        while (!tp.EndOfText)
        {
            var c = tp.Peek();
            if (!char.IsDigit(c))
                break;
            tp.MoveAhead();
        }
        return new Token(TokenType.Integer, tp.Substring(p, tp.Position - p));
    }

    private Token GetTokenString(TextParser tp, char delimiter, TokenType tokenType)
    {
        var sb = new StringBuilder();
        // Quote delimiters are dropped from the token text. Any other delimiter, here '%', is kept
        // at both ends and the whole name is resolved.
        var appendDelimiter = delimiter != '\"' && delimiter != '\'';
        if (appendDelimiter)
            sb.Append(delimiter);
        tp.MoveAhead();
        while (!tp.EndOfText)
        {
            var c = tp.Peek();
            tp.MoveAhead();
            if (c == delimiter)
                break;
            // A backslash makes the next character literal, so \" inside a double-quoted string
            // does not end it.
            if (c == '\\')
            {
                c = tp.Peek();
                tp.MoveAhead();
            }
            sb.Append(c);
        }
        if (appendDelimiter)
            sb.Append(delimiter);
        var s = sb.ToString();
        if (appendDelimiter)
            s = _resolver.Resolve(s);
        return new Token(tokenType, s);
    }
}
