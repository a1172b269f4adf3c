/*
 * Appends a note reference to a token list, bracketed by suppress-begin and suppress-end tokens,
 * with a literal prefix token first when the prefix is non-empty.
 */
using System.Collections.Generic;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal static class ParserExtensions
	{
		public static void AddNoteTokens(this IParser parser, List<Token> tokens, string prefix, string name)
		{
			tokens.Add(new Token(TokenType.SuppressBegin));
			if (!prefix.IsNullOrEmpty())
			{
				tokens.Add(new Token(TokenType.Literal, prefix));
			}
			tokens.Add(new Token(TokenType.Reference, name));
			tokens.Add(new Token(TokenType.SuppressEnd));
		}
	}
}
