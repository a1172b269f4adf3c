/*
 * Turns legacy page templates into the tokens and emitters used by the Parser base class, and
 * supplies the switch parsing and switch handlers those templates rely on. LegacyParser overrides
 * lexing to recognise bracketed variables (with nesting), colon runs and switch markers.
 * AdjustTokens then rewrites legacy variable names through static name and option maps, folds an
 * [A] into the next variable, and can surround jump sections with note output. After the base
 * parse, a template that starts with a jump variable gets a jump emitter whose targets are the
 * positions after each jump. LegacySwitchParser classifies the text that follows '<', and the
 * ISwitchHandler classes pick an alternative index from the participants' count, gender or living
 * status, returning -1 to skip.
 */
using System.Collections.Generic;
using System;
using CalnoVia.Text;
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;
using System.Linq;

namespace GedSite.Variables
{
    /// <summary>
    /// The legacy parser is required to support the legacy pages
    /// </summary>
    internal sealed class LegacyParser : Parser
    {
        /// <summary>
        /// NUL is the escape character: the lexer skips it together with the character after it, so
        /// that pair never starts a token.
        /// </summary>
        const char kEscapeCharacterLft = '\x0';
        /// <summary>
        /// Placed between a variable name and an appended option; for example "Desc" becomes
        /// "Desc\tA" when it follows [A].
        /// </summary>
        const char kOptionDelimiter = '\t';
        const string kJumpVariable = "jump";
        /// <summary>
        /// Characters the lexer stops at while inside brackets; '&lt;', ':' and '&gt;' are left
        /// out, so inside a variable they stay part of its text.
        /// </summary>
        readonly private char[] inVariableSymbols;
        /// <summary>
        /// When true, AdjustTokens appends note output before each later jump variable and after
        /// the last token.
        /// </summary>
        readonly private bool addNoteTokens;

        public LegacyParser(bool addNoteTokens)
        {
            this.addNoteTokens = addNoteTokens;

            // SetLegacyTokens must run before inVariableSymbols is built, because it assigns the
            // escapeCharacter that array contains.
            SetLegacyTokens();
            SwitchVariableParser = new LegacySwitchParser();

            inVariableSymbols = new char[] { ']', '[', escapeCharacter };
        }

        void SetLegacyTokens()
        {
            // A new dictionary replaces any existing map, so only these five characters map to
            // token types.
            tokenTypeByChar = new Dictionary<char, TokenType>();

            SetTokenCharacter('<', TokenType.SwitchOrAppendToken);
            SetTokenCharacter(':', TokenType.AlternateToken);
            SetTokenCharacter('>', TokenType.EndToken);
            SetTokenCharacter('[', TokenType.StartVariableToken);
            SetTokenCharacter(']', TokenType.EndVariableToken);

            escapeCharacter = kEscapeCharacterLft;
            // Runs after both the map and the escape character are assigned.
            SetSymbolCharacters();
        }

        public override List<IEmitter> ParseFormat(string template)
        {
            // Jump variables can only be found once the base parse has produced emitters;
            // ResolveJumpTargets then edits items rather than the returned list.
            List<IEmitter> emitters = base.ParseFormat(template);

            // Only a template whose first emitter is a jump gets targets; jump variables in any
            // other template stay ordinary variables.
            if (emitters.Count > 0 && IsJump(emitters[0]))
            {
                ResolveJumpTargets();
            }

            return emitters;
        }
        /// <summary>
        /// Records the index just past each jump emitter. Example: items [jump, A, jump, B] give
        /// indexes 1 and 3; item 0 becomes an EmitJump holding that list and item 2 becomes an
        /// EmitEnd, so each section ends where the next jump stood.
        /// </summary>
        void ResolveJumpTargets()
        {
            List<int> emitterIndexes = new List<int>();

            for (int i = 0; i < items.Count; i++)
            {
                IEmitter emitter = items[i];

                if (IsJump(emitter))
                {
                    emitterIndexes.Add(i + 1);

                    // The handler is built at the first match and is given the same list object
                    // that later matches keep appending to.
                    if (i == 0)
                    {
                        items[0] = new EmitJump(new LegacyJumpHandler(emitterIndexes));
                    }
                    else
                    {
                        items[i] = new EmitEnd();
                    }
                }
            }
        }

        static bool IsJump(IEmitter emitter)
        {
            EmitVariable emitVariable = emitter as EmitVariable;
            // Only an EmitVariable counts, and its text must be "jump" in any letter case.
            return emitVariable != null && emitVariable.VariableText.EqualsIgnoreCase(kJumpVariable);
        }

        /// <summary>
        /// Scans from symbol to symbol. escapes counts bracket nesting depth and tokenStart marks
        /// where the pending text began. Text becomes a token only at depth 0, or at the ']' that
        /// closes the outermost bracket, so nested brackets stay inside the outer variable's text.
        /// Example: "a[b[c]d]e" yields text "a", start-variable, text "b[c]d", end-variable and
        /// text "e".
        /// </summary>
        protected override List<Token> Lexer(string text)
        {
            List<Token> tokens = new List<Token>();
            string addToken;
            int escapes = 0;

            TextParser tp = new TextParser(text);
            
            for (int tokenStart = 0; !tp.EndOfText; )
            {
                if (escapes == 0)
                {
                    tp.MoveTo(tokenSymbols);
                }
                else
                {
                    tp.MoveTo(inVariableSymbols);
                }

                // The escape consumes itself and the next character. Pending text is not flushed,
                // so both characters stay in the surrounding text token.
                if (escapeCharacter == tp.Peek())
                {
                    tp.MoveAhead(2);

                    // If the skip reached the end of the text, fall through so the remaining text
                    // is still flushed below.
                    if (!tp.EndOfText)
                    {
                        continue;
                    }
                }

                // At the end of the text there is no symbol, so the type is Empty and only the
                // flush below applies.
                TokenType type = tp.EndOfText ? TokenType.Empty : tokenTypeByChar[tp.Peek()];

                // Deeper nesting never flushes here; the whole inner run is emitted when the
                // outermost ']' arrives.
                if (escapes == 0 || (escapes == 1 && type == TokenType.EndVariableToken))
                {                   
                    if (tp.Position > tokenStart)
                    {
                        addToken = tp.Substring(tokenStart, tp.Position - tokenStart);
                        AddToken(tokens, new Token(addToken));
                        tokenStart = tp.Position;
                    }

                }

                if (tp.EndOfText)
                {
                    break;
                }

                switch (type)
                {
                    case TokenType.AlternateToken:
                        // The colon run is consumed by ParseAltMarker, so the next text starts
                        // after its last ':'.
                        ParseAltMarker(tokens, tp, tokenStart);
                        tokenStart = tp.Position + 1;
                        break;

                    case TokenType.StartVariableToken:
                        // Only the outermost '[' emits a token and moves tokenStart; inner ones
                        // just deepen the nesting.
                        if (escapes == 0)
                        {
                            AddToken(tokens, new Token(type));
                            tokenStart = tp.Position + 1;
                        }
                        escapes++;
                        break;

                    case TokenType.EndVariableToken:
                        // A stray ']' at depth 0 emits nothing and leaves tokenStart on it, so it
                        // becomes part of the following text.
                        if (escapes <= 0)
                        {
                            break;
                        }
                        escapes--;
                        // Still inside an outer bracket: this ']' stays in the variable text.
                        if (escapes != 0)
                        {
                            break;
                        }

                        ParseVariableEnd(tokens, tp, tokenStart);                                              
                        tokenStart = tp.Position + 1;
                        break;

                    // At depth 0 the only symbols left here are '<' and '>', and each becomes a
                    // token of its own type.
                    default:
                        AddToken(tokens, new Token(type));
                        tokenStart = tp.Position + 1;
                        break;
                }

                // Steps past the symbol just handled, so the next scan starts after it.
                tp.MoveAhead();
            }

            return tokens;
        }

        /// <summary>
        /// Closes a top-level bracket. If the bracket held only text beginning with '\\', ':' or
        /// '=', it is treated as a switch: the start-variable and text tokens are replaced by the
        /// result of lexing "&lt;" + text + "&gt;". Example: "[=x]" is lexed again as "&lt;=x&gt;".
        /// Any other bracket gets an end-variable token.
        /// </summary>
        void ParseVariableEnd(List<Token> tokens, TextParser tp, int startPosition)
        {
            if (tokens.Count  > 1)
            {
                Token token1 = tokens[tokens.Count - 2];
                Token token2 = tokens[tokens.Count - 1];
                
                if (token1.TokenType == TokenType.StartVariableToken && token2.TokenType == TokenType.Text)
                {
                    if (token2.Text?.Length > 0)
                    {
                        string tokenText = token2.Text;

                        if ("\\:=".IndexOf(tokenText[0]) != -1)
                        {
                            List<Token> addTokens;

                            addTokens = Lexer("<" + tokenText + ">"); ;

                            // After the first removal the text token is the last item, so the
                            // second RemoveAt removes it.
                            tokens.RemoveAt(tokens.Count - 2);
                            tokens.RemoveAt(tokens.Count - 1);
                            tokens.AddRange(addTokens);

                            return;
                        }
                    }
                }
            }

            AddToken(tokens, new Token(TokenType.EndVariableToken));
        }

        /// <summary>
        /// Extends over any following colons, then takes the run from startPosition, which the
        /// flush before the call left on the first ':'. A single ':' becomes plain text. A run
        /// directly after '&lt;' becomes a token built from its text, so LegacySwitchParser later
        /// sees "::" whole. Any other run, such as "::" or "::::", becomes an alternate token.
        /// </summary>
        void ParseAltMarker(List<Token> tokens, TextParser tp, int startPosition)
        {
            while (tp.Peek(1) == ':' )
            {
                tp.MoveAhead();
            }

            string token = tp.Substring(startPosition, tp.Position + 1 - startPosition);

            if (token.Length == 1)
            {
                AddToken(tokens, new Token(TokenType.Text, token));
            }
            else if (tokens[tokens.Count - 1].TokenType == TokenType.SwitchOrAppendToken)
            {
                AddToken(tokens, new Token(token));
            }
            else
            {
                AddToken(tokens, new Token(TokenType.AlternateToken, token));
            }
        }

        /// <summary>
        /// Handle legacy artifacts in the format differently
        /// </summary>
        protected override void AdjustTokens()
        {
            // Tokens are visited in order; a token inserted at i + 1 is visited on the next pass.
            for (int i = 0; i < tokens.Count; i++)
            {
                Token token = tokens[i];

                // [A] emits nothing itself. It is blanked, and "A" is added as an option to the
                // token right after it, but only if that token is a variable.
                if (token.TokenType == TokenType.Variable && token.Text.EqualsIgnoreCase("A") )
                {
                    token.TokenType = TokenType.Empty;
                    AddAParameterToNextVariable(i + 1, "A");
                }

                // Plain variables, and switch variables that have text, are rewritten through the
                // legacy name and option maps.
                if (token.TokenType == TokenType.Variable || (token.TokenType == TokenType.SwitchVariable && token.Text.Length > 0))
                {
                    // Mangle text and variables a bit
                    token.Text = MapVariable(_variableMap, _optionMap, kOptionDelimiter, token.Text);
                }
                else if (token.TokenType == TokenType.AlternateToken)
                {
                    // A run of four colons becomes two consecutive "::" alternate tokens. The
                    // inserted one has length 2 and is left unchanged when visited; runs of other
                    // lengths are kept.
                    if (token.Text?.Length == 4)
                    {
                        token.Text = "::";
                        tokens.Insert(i + 1, new Token(TokenType.AlternateToken, "::"));
                    }
                }
                else if (token.TokenType == TokenType.SwitchVariable &&  tokens.Count > i + 1)
                {
                    Token token2 = tokens[i + 1];

                    // After a switch variable with empty text, a following text token that starts
                    // with "IF" in any case is blanked so it emits nothing.
                    if (token2.TokenType == TokenType.Text && token2.Text.StartsWithIgnoreCase("IF"))
                    {
                        token2.TokenType = TokenType.Empty;
                    }
                }
            }

            // A template that ends in a lone "." text token has that token turned into a "stop"
            // variable.
            if (tokens[tokens.Count - 1] is { TokenType:TokenType.Text, Text: not null} lastToken && lastToken.Text.Equals("."))
            {
                lastToken.TokenType = TokenType.Variable;
                lastToken.Text = "stop";
            }

            // Note tokens are added after the mapping loop, so the "M:NOTE" and "STOP" variables
            // they contain are not passed through the maps.
            if (addNoteTokens)
            {
                AdjustTokensForNote();
            }
        }

        /// <summary>
        /// Appends the delimiter and parameter only when a token exists at nextIndex and is a
        /// variable; otherwise the parameter is dropped. Example: "Notes" becomes "Notes\tA".
        /// </summary>
        void AddAParameterToNextVariable(int nextIndex, string parameter)
        {
            if (nextIndex < tokens.Count)
            {
                Token token = tokens[nextIndex];

                if (token.TokenType == TokenType.Variable)
                {
                    token.Text += kOptionDelimiter + parameter;
                }
            }
        }

        // [note] is added to every jump statement
        void AdjustTokensForNote()
        {
            // The first token is copied without a check, so a jump at index 0 gets no note group
            // before it.
            List<Token> newTokens = new List<Token>( tokens.Count + 32) { tokens[0] };

            for (int i = 1; i < tokens.Count; i++)
            {
                Token token = tokens[i];
                // A note group closes the section before each later jump. Example: [jump, X, jump,
                // Y] becomes [jump, X, group, jump, Y, group].
                if (token.TokenType == TokenType.Variable && token.Text.EqualsIgnoreCase(kJumpVariable))
                {
                    AddTokensForNote(newTokens);
                }

                newTokens.Add(token);
            }

            AddTokensForNote(newTokens);

            tokens = newTokens;
        }

        /// <summary>
        /// Adds five tokens: '&lt;', a space, the "M:NOTE" and "STOP" variables, and '&gt;'.
        /// </summary>
        static void AddTokensForNote(List<Token> tokenList)
        {
            tokenList.Add(new Token(TokenType.SwitchOrAppendToken));
            tokenList.Add(new Token(TokenType.Text, " "));
            tokenList.Add(new Token(TokenType.Variable, "M:NOTE"));
            tokenList.Add(new Token(TokenType.Variable, "STOP"));
            tokenList.Add(new Token(TokenType.EndToken));
        }


        /// <summary>
        /// An unmapped name is kept as literal output wrapped in escaped brackets; for example
        /// "Foo" gives the expression LIT:\[Foo\].
        /// </summary>
        protected override VariableMapInfo AdjustUnmappedVariable(string text, string inputName, string inputOptions)
        {
            return new VariableMapInfo(inputName, @"LIT:\[" + text + @"\]", false);
        }

        /// <summary>
        /// Case-insensitive table from legacy names to new expressions. The three-argument form
        /// gives the name and the expression; the four-argument form also passes a second name such
        /// as Desc or Place. The '-' forms add LF to the expression and the '~' forms use Short.
        /// Person-related entries pass true as the last argument.
        /// </summary>
        static readonly Dictionary<string, VariableMapInfo> _variableMap = InitializeVariableMap();

        private static Dictionary<string, VariableMapInfo> InitializeVariableMap()
        {
            Dictionary<string, VariableMapInfo> map = new(StringComparer.OrdinalIgnoreCase);

            AddVariableMapInfo(map, new VariableMapInfo("alink", "alink", false));
            AddVariableMapInfo(map, new VariableMapInfo("stop", "stop", false));
            AddVariableMapInfo(map, new VariableMapInfo(kJumpVariable, kJumpVariable, false));

            AddVariableMapInfo(map, new VariableMapInfo("EventName", "TL", false));
            AddVariableMapInfo(map, new VariableMapInfo("-EventName", "TL:LF", false));

            AddVariableMapInfo(map, new VariableMapInfo("CR", "BR", false));

            AddVariableMapInfo(map, new VariableMapInfo("Desc", "M:Text", false));
            AddVariableMapInfo(map, new VariableMapInfo("-Desc", "Desc", "M:Text:LF", false));
            AddVariableMapInfo(map, new VariableMapInfo("inDesc", "Desc", "M:Text:PF:in", false));
            AddVariableMapInfo(map, new VariableMapInfo("-inDesc", "Desc", "M:Text:LF:PF:in", false));
            AddVariableMapInfo(map, new VariableMapInfo("onDesc", "Desc", "M:Text:PF:on", false));
            AddVariableMapInfo(map, new VariableMapInfo("-onDesc", "Desc", "M:Text:LF:PF:on", false));
            AddVariableMapInfo(map, new VariableMapInfo("fromDesc", "Desc", "M:Text:PF:from", false));
            AddVariableMapInfo(map, new VariableMapInfo("-fromDesc", "Desc", "M:Text:LF:PF:from", false));
            AddVariableMapInfo(map, new VariableMapInfo("toDesc", "Desc", "M:Text:PF:to", false));
            AddVariableMapInfo(map, new VariableMapInfo("-toDesc", "Desc", "M:Text:LF:PF:to", false));
            AddVariableMapInfo(map, new VariableMapInfo("atDesc", "Desc", "M:Text:PF:at", false));
            AddVariableMapInfo(map, new VariableMapInfo("-atDesc", "Desc", "M:Text:LF:PF:at", false));

            AddVariableMapInfo(map, new VariableMapInfo("Date", "D", false));
            AddVariableMapInfo(map, new VariableMapInfo("onDate", "D:WP", false));
            AddVariableMapInfo(map, new VariableMapInfo("fromDate", "D:LFTFROM", false));

            AddVariableMapInfo(map, new VariableMapInfo("Place", "L:ND", false));
            AddVariableMapInfo(map, new VariableMapInfo("~Place", "Place", "L:Short", false));
            AddVariableMapInfo(map, new VariableMapInfo("inPlace", "Place", "L:in", false));
            AddVariableMapInfo(map, new VariableMapInfo("~inPlace", "Place", "L:Short:in", false));
            AddVariableMapInfo(map, new VariableMapInfo("onPlace", "Place", "L:on", false));
            AddVariableMapInfo(map, new VariableMapInfo("~onPlace", "Place", "L:Short:on", false));
            AddVariableMapInfo(map, new VariableMapInfo("fromPlace", "Place", "L:from", false));
            AddVariableMapInfo(map, new VariableMapInfo("~fromPlace", "Place", "L:Short:from", false));
            AddVariableMapInfo(map, new VariableMapInfo("toPlace", "Place", "L:to", false));
            AddVariableMapInfo(map, new VariableMapInfo("~toPlace", "Place", "L:Short:to", false));
            AddVariableMapInfo(map, new VariableMapInfo("atPlace", "Place", "L:at", false));
            AddVariableMapInfo(map, new VariableMapInfo("~atPlace", "Place", "L:Short:at", false));

            AddVariableMapInfo(map, new VariableMapInfo("Address", "L:I2:NG", false));

            AddVariableMapInfo(map, new VariableMapInfo("Notes", "M:Note", false));
            AddVariableMapInfo(map, new VariableMapInfo("-Notes", "Notes", "M:Note:LF", false));
            AddVariableMapInfo(map, new VariableMapInfo("SharedNotes", "WM", false));
            AddVariableMapInfo(map, new VariableMapInfo("-SharedNotes", "SharedNotes", "WM:LF", false));
            AddVariableMapInfo(map, new VariableMapInfo("Desc/Notes", "M", false));
            AddVariableMapInfo(map, new VariableMapInfo("-Desc/Notes", "Desc/Notes", "M:LF", false));

            AddVariableMapInfo(map, new VariableMapInfo("Name", "S", true));
            AddVariableMapInfo(map, new VariableMapInfo("FirstName", "S:N:First", true));

            AddVariableMapInfo(map, new VariableMapInfo("CoupleNames", "P", true));
            AddVariableMapInfo(map, new VariableMapInfo("CoupleFirstNames", "P:N:First", true));

            AddVariableMapInfo(map, new VariableMapInfo("HusbFirstName", "P1:N:First", true));
            AddVariableMapInfo(map, new VariableMapInfo("HusbFullName", "P1", true));
            AddVariableMapInfo(map, new VariableMapInfo("HusbSurname", "P1:N:Surname", true));
            AddVariableMapInfo(map, new VariableMapInfo("HusbMarriedSurname", "P1:N:Surname", true));

            AddVariableMapInfo(map, new VariableMapInfo("WifeFirstName", "P2:N:First", true));
            AddVariableMapInfo(map, new VariableMapInfo("WifeFullName", "P2", true));
            AddVariableMapInfo(map, new VariableMapInfo("WifeSurname", "P2:N:Surname", true));
            AddVariableMapInfo(map, new VariableMapInfo("WifeMarriedSurname", "P1:N:Surname", true));

            AddVariableMapInfo(map, new VariableMapInfo("HeShe", "S:PS", true));
            AddVariableMapInfo(map, new VariableMapInfo("HisHer", "S:PP", true));
            AddVariableMapInfo(map, new VariableMapInfo("FirstHeShe", "S:N:First", true));
            AddVariableMapInfo(map, new VariableMapInfo("HeSheFirst", "S:N:First", true));

            AddVariableMapInfo(map, new VariableMapInfo("MainPerson", "P1", true));
            AddVariableMapInfo(map, new VariableMapInfo("MainCouple", "P", true));
            AddVariableMapInfo(map, new VariableMapInfo("MainCoupleFirstNames", "P:N:First", true));
            AddVariableMapInfo(map, new VariableMapInfo("Person", "S", true));

            AddVariableMapInfo(map, new VariableMapInfo("SharedEventRole", "S:RL", true));
            AddVariableMapInfo(map, new VariableMapInfo("-SharedEventRole", "SharedEventRole", "S:RL:LF", true));

            return map;
        }


        /// <summary>
        /// Case-insensitive, with five name:A keys, each mapping to "A".
        /// </summary>
        static readonly Dictionary<string, string> _optionMap = InitializeOptionMap();

        private static Dictionary<string, string> InitializeOptionMap()
        {
            return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)

            {
                { "Desc:A", "A" },

                { "Notes:A", "A" },

                { "Desc/Notes:A", "A" },

                { "SharedNotes:A", "A" },

                { "SharedEventRole:A", "A" },
            };
        }
    }

    /// <summary>
    /// Picks from the participants of the "P" handler. More than one participant gives 0. Otherwise
    /// the result is 1 when the switch has at least two alternatives, or -1 to skip; for example,
    /// one person with a one-alternative switch yields -1.
    /// </summary>
    internal sealed class LegacySwitchCoupleSingle : ISwitchHandler
    {
        const int kAltSkip = -1;
        const int kAltPlural = 1;
        const int kAltSingle = 2;

        private readonly PeopleHandler _handler;
        private readonly int _alternatives;

        public LegacySwitchCoupleSingle(VariableDispatcher variableDispatcher, FormatterContext context, EmitSwitchStart emitter)
        {
            // The handler and the alternative count are fixed at construction, and each
            // ChooseAlternative call reads participants from the context it is given.
            _handler = variableDispatcher.GetItemHandler(context, "P") as PeopleHandler;

            _alternatives = emitter.Alternatives;
        }

        public int ChooseAlternative(FormatterContext context)
        {
            int altNumber;

            if (_handler.GetParticipants(context).Count > 1)
            {
                altNumber = 0;
            }
            else
            {
                if (_alternatives <= 1)
                {
                    altNumber = kAltSkip;
                }
                else
                {
                    altNumber = kAltPlural;
                }
            }
            return altNumber;
        }
    }

    /// <summary>
    /// Picks by the gender of the first participant from the "S:BASE" handler. 'M' gives 0, 'F'
    /// gives 1 and 'U' gives 2, but 'F' needs more than one alternative and 'U' more than two, or
    /// the result is -1. Any other gender code also gives -1. Example: 'U' with two alternatives
    /// yields -1.
    /// </summary>
    internal sealed class LegacySwitchGender : ISwitchHandler
    {
        const int kAltSkip = -1;
        const int kAltMale = 0;
        const int kAltFemale = 1;
        const int kAltUnknown = 2;

        private readonly PeopleHandler _handler;
        private readonly int _alternatives;

        public LegacySwitchGender(VariableDispatcher variableDispatcher, FormatterContext context, EmitSwitchStart emitter)
        {
            _handler = variableDispatcher.GetItemHandler(context, "S:BASE") as PeopleHandler;

            _alternatives = emitter.Alternatives;
        }

        public int ChooseAlternative(FormatterContext context)
        {
            int altNumber;

            // Only the first participant is read, however many there are.
            switch (_handler.GetParticipants(context)[0].Person.Gender)
            {
                case 'M':
                    altNumber = kAltMale;
                    break;
                case 'F':
                    altNumber = _alternatives > 1 ? kAltFemale : kAltSkip;
                    break;
                case 'U':
                    altNumber = _alternatives > 2 ? kAltUnknown : kAltSkip;
                    break;
                default:
                    altNumber = kAltSkip;
                    break;
            }

            return altNumber;
        }
    }

    /// <summary>
    /// Returns 0 only when the "S:BASE" handler has exactly one participant and that person is
    /// living. A single non-living person, no participants or several participants each give 1 when
    /// the switch has two or more alternatives, and -1 otherwise.
    /// </summary>
    internal sealed class LegacySwitchLiving : ISwitchHandler
    {
        const int kAltSkip = -1;
        const int kAltAllLiving = 1;
        const int kAltNotAllLiving = 2;

        private readonly PeopleHandler _handler;
        private readonly int _alternatives;

        public LegacySwitchLiving(VariableDispatcher variableDispatcher, FormatterContext context, EmitSwitchStart emitter)
        {
            _handler = variableDispatcher.GetItemHandler(context, "S:BASE") as PeopleHandler;

            _alternatives = emitter.Alternatives;
        }

        public int ChooseAlternative(FormatterContext context)
        {
            int altNumber;
            List<Participant> people;

            people = _handler.GetParticipants(context);

            if (people.Count == 1)
            {
                if (people[0].Person.Living)
                {
                    altNumber = 0;
                }
                else
                {
                    if (_alternatives <= 1)
                    {
                        altNumber = kAltSkip;
                    }
                    else
                    {
                        altNumber = 1;
                    }
                }
            }
            else
            {
                if (_alternatives <= 1)
                {
                    altNumber = kAltSkip;
                }
                else
                {
                    altNumber = 1;
                }
            }

            return altNumber;
        }
    }

    /// <summary>
    /// Parse switch tokens that legacy pages are accustomed to.
    /// </summary>
    internal sealed class LegacySwitchParser : ISwitchParser
    {
        /// <summary>
        /// One TextParser is reset on every Parse call, and the properties hold the result of the
        /// most recent call.
        /// </summary>
        readonly TextParser _tp;

        public SwitchType SwitchType { get; private set; }
        public string SwitchOperator { get; private set; }
        public string SwitchVariable { get; private set; }
        public string AlternativeText { get; private set; }


        public LegacySwitchParser()
        {
            _tp = new TextParser();
        }

        /// <summary>
        /// Returns false unless the token text starts with '=', ':' or '\\'. On true,
        /// SwitchVariable is empty and AlternativeText is the text after the operator: "=abc" gives
        /// "LFT=" and "abc", "::x" gives "LFT::" and "x", and ":IF y" gives "LFTIF" and " y". On
        /// false, SwitchVariable and AlternativeText keep their earlier values.
        /// </summary>
        public bool Parse( List<Token> tokens, int index, string token)
        {
            _tp.Reset( token );

            SwitchType = GetSwitchType();
            
            if ( SwitchType == SwitchType.None)
            {
                // Not a switch
                return false;
            }

            SwitchVariable = string.Empty;
            // Steps past the last operator character; GetSwitchType has already moved over the
            // extra characters of "::" or ":IF".
            _tp.MoveAhead();

            if ( !_tp.EndOfText )
            {
                if (_tp.Remaining > 0)
                {
                    AlternativeText = _tp.Substring(_tp.Position);
                }
                else
                {
                    AlternativeText = string.Empty;
                }
            }
            else
            {
                AlternativeText = string.Empty;
            }

            return true;
        }

        /// <summary>
        /// Classifies the switch by its first character and sets SwitchOperator to "LFT" plus that
        /// character, even when it returns None.
        /// </summary>
        SwitchType GetSwitchType()
        {
            char ch = _tp.Peek();
            SwitchOperator = "LFT" + ch;

            switch ( ch )
            {
                case '=':
                    return SwitchType.Left;

                case ':':
                    // ":IF", in any letter case, is tested before "::", so ":if..." is read as a
                    // conditional.
                    if (_tp.Substring(0).StartsWithIgnoreCase(":IF"))
                    {
                        SwitchOperator = "LFTIF";
                        _tp.MoveAhead(2);
                        return SwitchType.Conditional;
                    }
                    else if (_tp.Peek(1) == ':')
                    {
                        SwitchOperator = "LFT::";
                        _tp.MoveAhead();
                    }

                    return SwitchType.Left;

                case '\\':
                    return SwitchType.Left;
            }

            return SwitchType.None;
        }
    }

    /// <summary>
    /// With one "P" participant, 'M' gives 0, 'F' gives 1 if the switch has more than one
    /// alternative, and 'U' gives 2 if it has more than two; otherwise, and for other codes, the
    /// result is -1. More than one participant gives 2 without checking the alternative count, so a
    /// couple with a two-alternative switch still yields 2. No participants gives -1.
    /// </summary>
    internal sealed class LegacySwitchSingularPlural : ISwitchHandler
    {
        const int kAltSkip = -1;
        const int kAltSingleMale = 0;
        const int kAltSingleFemale = 1;
        const int kAltPlural = 2;

        private readonly PeopleHandler _handler;
        private readonly int _alternatives;

        public LegacySwitchSingularPlural(VariableDispatcher variableDispatcher, FormatterContext context, EmitSwitchStart emitter)
        {
            _handler = variableDispatcher.GetItemHandler(context, "P") as PeopleHandler;

            _alternatives = emitter.Alternatives;
        }

        public int ChooseAlternative(FormatterContext context)
        {
            int altNumber;
            List<Participant> people;
            people = _handler.GetParticipants(context);

            if (people.Count == 1)
            {
                switch (people[0].Person.Gender)
                {
                    case 'M':
                        altNumber = kAltSingleMale;
                        break;
                    case 'F':
                        altNumber = _alternatives > 1 ? kAltSingleFemale : kAltSkip;
                        break;
                    case 'U':
                        altNumber = _alternatives > 2 ? kAltPlural : kAltSkip;
                        break;
                    default:
                        altNumber = kAltSkip;
                        break;
                }
            }
            else if (people.Count > 1)
            {
                altNumber = kAltPlural;
            }
            else
            {
                altNumber = kAltSkip;
            }

            return altNumber;
        }
    }
}
