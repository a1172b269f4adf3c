/*
 * Turns keyword names into the variable code strings that sentence templates expand. A single
 * lazily created instance holds a fixed keyword-to-code table; it is built under a lock, so
 * concurrent first calls share one object. ConvertKeywordsToSentence joins several keywords into
 * one sentence string, with each entry wrapped in angle brackets, while ConvertKeywordToSentence
 * returns the code for one keyword unwrapped. Both treat the word sentence specially and throw
 * ArgumentException on any keyword not in the table.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GedSite.Variables
{
    /// <summary>
    /// Singleton type which maps keywords to sentence variables.
    /// </summary>
    internal sealed class KeywordVariables
    {
        /// <summary>
        /// Created on the first GetInstance call and never replaced afterwards.
        /// </summary>
        private static KeywordVariables instance = null;
        private static readonly object padlock = new object();

        /// <summary>
        /// Uses the default string comparer, so lookups are case-sensitive: date is found but Date
        /// throws.
        /// </summary>
        private readonly Dictionary<string, string> _keywordToVariable;

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <returns>a KeywordVariables instance</returns>
        public static KeywordVariables GetInstance()
        {
            // The whole check-and-create runs under padlock, so two threads calling at once cannot
            // each build an instance.
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new KeywordVariables();
                }

                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="KeywordVariables"/> class from being created.
        /// </summary>
        private KeywordVariables()
        {
            this._keywordToVariable = InitializeKeywords();
        }

        private static Dictionary<string, string> InitializeKeywords()
        {
            // The 32 is only a starting capacity; the table holds more entries than that and grows
            // as needed.
            return new Dictionary<string, string>(32)
            {
                { "age", "[S:A]" },
                { "age-text", "[S:A:TEXT]" },
                { "age-torc", "[S:A:TORC]" },
                { "citations", "[CITATIONS]" },
                { "date", "[T:D:NP]" },
                { "exhibits", "[EXHIBITS]" },
                { "exhibits-embedded", "[EXHIBITS-EMBEDDED]" },
                { "exhibits-linked", "[EXHIBITS-LINKED]" },
                { "label", "[T:TL]" },
                { "label-or-role", "[S:RLORTL]" },
                { "memo", "[T:M]" },
                { "name-tag", "[N:NP]" },
                { "other-people", "[AO:N:NS]" },
                { "other-principal", "[PO1:N:NS]" },
                { "other-principal-image", "<[PO1:PI:100:125:inline::F:F]|\\<div class=\"gs-cl-placeholder-[PO1:GENDER]\"\\>\\</div\\>>" },
                { "other-principals", "[PO:N:NS]" },
                { "other-principals-nrl", "[PO:NRL]" },
                { "other-principals-orp", "[PO:NRL:ORP]" },
                { "people", "[A:N:NS]" },
                { "place", "[T:L:NP:NS]" },
                { "place2", "[T:L:I2:CG:NP:NS]" },
                { "place3", "[T:L:I3:CG:NP:NS]" },
                { "principal", "[C:N:NS]" },
                { "principals", "[P:N:NS]" },
                { "role", "[S:RL]" },
                { "spouse", "<[PO:N:NS]<, [PO:LSP]>>" },
                { "spouse-with-picture", "<<[PO1:PI:::inline::F:F]>\\<div class=\"gs-cl-people\"\\>[PO:N:NS]<\\<span class=\"gs-cl-sp-lsp\"\\>[PO:LSP:B]\\</span\\>>\\</div\\>>" },
                { "subject", "[S:N:NS]" },
                { "tag-note", "[T:M:NOTE]" },
                { "tag-text", "[T:M:TEXT]" },
                { "witness-role", "[S:WRL]" },
                { "year", "[T:Y:R:NP]" },
                { "age-ad", "[S:A:AD]" },
                { "age-l", "[S:A:L]" },
                { "age-lad", "[S:A:LAD]" },
                { "age-death", "[S:A:NAD]" },
                { "date-birth", "[S:PB:D:NP]" },
                { "date-death", "[S:PD:D:NP]" },
                { "date-last-edited", "[S:LED]" },
                { "father", "[S:FATHER:N:NS]" },
                { "gender", "[S:Gender]" },
                { "given-name", "[S:N:NS:Given]" },
                { "id", "[S:ID]" },
                { "lifespan", "[S:LSP]" },
                { "primary-image", "[S:PI:center:200:250]" },
                { "mother", "[S:MOTHER:N:NS]" },
                { "name", "[S:N:NS]" },
                { "name-middle-initials", "[S:N:NS:MI]" },
                { "name-reversed", "[S:N:NS:SF]" },
                { "name-rev-mi", "[S:N:NS:SF:MI]" },
                { "surname", "[S:N:NS:Surname]" },
                { "year-birth", "[S:PB:D:Y:R:NP]" },
                { "year-death", "[S:PD:D:Y:R:NP]" },
            };
        }

        /// <summary>
        /// Parses a space-delimited list of keywords and returns
        /// an enhanced string suitable for use with SentenceVariable.
        /// </summary>
        /// <param name="keywordsString">space-delimited list of keywords</param>
        /// <returns>enhanced version of the keywords list</returns>
        public string ConvertKeywordsToSentence(string keywordsString)
        {
            // Matched case-insensitively and only as the whole string; sentence inside a longer
            // list is looked up like any other keyword and, not being in the table, throws.
            if (keywordsString.Equals("sentence", StringComparison.OrdinalIgnoreCase))
            {
                return "[SENTENCE]";
            }

            var result = new StringBuilder();
            // Splits on single spaces, so a doubled, leading or trailing space yields an empty
            // keyword, which is not in the table and throws.
            foreach (var keyword in keywordsString.Split(' '))
            {
                if (this._keywordToVariable.TryGetValue(keyword, out string value))
                {
                    // Example: date place gives <[T:D:NP]> then <[+:, ][T:L:NP:NS]>. The separator
                    // code goes inside the brackets of every entry except the first, which is
                    // detected by the result holding only the opening bracket.
                    result.Append('<');
                    if (result.Length > 1)
                    {
                        result.Append("[+:, ]");
                    }

                    result.Append(value).Append('>');
                }
                else
                {
                    // The message quotes both the bad keyword and the full list, so the keyword
                    // can be located.
                    throw new ArgumentException(string.Format("Unknown keyword '{0}' in '{1}'", keyword, keywordsString));
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Does the same lookup for one keyword but returns the bare code without angle brackets or
        /// separator, so the caller can embed it directly.
        /// </summary>
        public string ConvertKeywordToSentence(string keyword)
        {
            if (keyword.Equals("sentence", StringComparison.OrdinalIgnoreCase))
            {
                return "[SENTENCE]";
            }

            if (this._keywordToVariable.TryGetValue(keyword, out string value))
            {
                return value;
            }
            else
            {
                throw new ArgumentException(string.Format("Unknown keyword '{0}'", keyword));
            }
        }
    }
}
