using System;
using System.Collections.Generic;
using CalnoVia.VariableFormatter;

namespace GedSite
{
    /// <summary>
    /// GedSite Text Codes start with '[', end with ']', and support an alternative text label ':'
    /// </summary>
    public sealed class GedSiteTextCodesParser : Parser
    {
        private const char kTokenCharVariableStart = '[';
        private const char kTokenCharVariabelEnd = ']';
        private const int kMaximumVariableLengthDefault = 16;

        /// <summary>
        /// Constructor for GedSiteTextCodesParser.
        /// </summary>
        public GedSiteTextCodesParser()
        {
            // Starts from an empty map so only '[' and ']' act as delimiters; every other
            // character stays literal text.
            tokenTypeByChar = new Dictionary<char, TokenType>();
            SetTokenCharacter(kTokenCharVariableStart, TokenType.VariableStart);
            SetTokenCharacter(kTokenCharVariabelEnd, TokenType.VariableEnd);
            escapeCharacter = '\\';
            SetSymbolCharacters();
            MaximumVariableLength = kMaximumVariableLengthDefault;
        }

        /// <summary>
        /// Gets or sets the maximum allowed length of a token in the text codes variable formatter before it is considered invalid.
        /// </summary>
        public int MaximumVariableLength { get; set; }

        /// <summary>
        /// Adjust the text codes tokens to ensure that invalid text codes remain as literal text.
        /// </summary>
        protected override void AdjustTokens()
        {
            for (int i = 0; i < tokens.Count; i++)
            {
                Token t = tokens[i];
                // Runs after tokenizing, so a rejected variable turns back into plain text instead
                // of being dropped from the output.
                if (t.TokenType == TokenType.Variable && InvalidTextCode(t.Text))
                {
                    // Restores the brackets the tokenizer removed, so "[see here]" prints exactly
                    // as it was typed.
                    t.Text = $"{kTokenCharVariableStart}{t.Text}{kTokenCharVariabelEnd}";
                    t.TokenType = TokenType.Text;
                }
            }
        }

        /// <summary>
        /// A colon marks a prefixed code with a label. Only unprefixed names are limited in length
        /// and may not contain spaces.
        /// </summary>
        private bool InvalidTextCode(string text)
        {
            int colonPosition = text.IndexOf(':');
            int spacePosition = text.IndexOf(' ');
            // "a b:c" is rejected because the space comes before the colon, while "a:b c" is
            // accepted because the label may contain spaces.
            if (colonPosition != -1 && spacePosition != -1 && spacePosition < colonPosition)
            {
                // space before colon is invalid
                return true;
            }
            if (colonPosition == -1 && spacePosition != -1)
            {
                // spaces are not allowed in unprefixed names
                return true;
            }
            // With the default limit of 16, "[abcdefghijklmnopq]" (17 characters) stays as literal
            // text.
            if (colonPosition == -1 && text.Length > MaximumVariableLength)
            {
                // unprefixed variable is too long
                return true;
            }
            return false;
        }
    }
}
