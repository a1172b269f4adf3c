/*
 * Adapts the base Parser to a template dialect that marks variables with braces, notes and
 * formatting codes with angle brackets, data references with '%' and function calls with '='.
 * AdjustTokens rewrites the token list in one of two modes chosen by IsSourceTemplate. In both
 * modes it turns '=' text into function tokens, maps variable text through the static variableMap
 * and optionMap by way of MapVariable, turns br/para codes into HTML line breaks, then packs the
 * tokens and may add note tokens. The overrides AdjustUnmappedVariable and AdjustUnmappedOption
 * supply output names for names missing from the tables: role patterns, indexed records and
 * citation references, or an escaped literal, or else an exception. Function text is handled by a
 * lexer and expression parser that are built on first use and given this object, and AdjustItems
 * makes sure a stop variable sits near the end of the items.
 */
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GedSite.Variables
{
	/// <summary>
	/// Also implements the expression IIdentifierResolver, so the function parser can map
	/// identifiers through the same tables as plain variables.
	/// </summary>
	internal sealed class FamilyHistorianParser : Parser, CalnoVia.VariableExpression.IIdentifierResolver
	{
		/// <summary>
		/// Format for the UnsupportedException message; {0} is the entry that no rule could map.
		/// </summary>
		private const string kFormatVariableError = "variable '{0}'";
		/// <summary>
		/// Separates a variable name from its options, as in "NAME:SURNAME"; also used to split
		/// entries and to build option-map keys.
		/// </summary>
		private const char kOptionDelimiter = ':';
		/// <summary>
		/// A Text token that starts with this character is a data reference; in source mode only
		/// such tokens are mapped.
		/// </summary>
		private const char kDataReferenceChar = '%';
		/// <summary>
		/// A Text token that starts with this character is a function call; the character is
		/// dropped and the rest is kept as a Function token.
		/// </summary>
		private const char kFunctionChar = '=';

		/// <summary>
		/// The function lexer, adapter and parser start null and are created together on the first
		/// function call, then reused for later calls.
		/// </summary>
		private FamilyHistorian.Lexer? _functionLexer;
		private CalnoVia.VariableExpression.Parser? _functionParser;
		private CalnoVia.VariableExpression.IAdapter? _adaptor;
		/// <summary>
		/// Fact mode reads this to decide whether to add "M:NOTE" note tokens; source mode adds its
		/// own note tokens whatever its value.
		/// </summary>
		private readonly bool _addNoteTokens;

		/// <summary>
		/// When true, AdjustItems makes sure the items contain a "stop" variable.
		/// </summary>
		public bool AddStop { get; set; } = true;

		/// <summary>
		/// Creates a parser with the FamilyHistroian token characters.
		/// </summary>
		public FamilyHistorianParser(bool addNoteTokens)
		{
			// Must be stored before SetFamilyHistorianTokens runs, which keeps the construction
			// order safe if token setup ever reads it.
			_addNoteTokens = addNoteTokens;
			SetFamilyHistorianTokens();
		}

		/// <summary>
		/// Read each time AdjustTokens runs, so it has to be set before the template is parsed;
		/// false selects fact mode.
		/// </summary>
		public bool IsSourceTemplate { get; set; } = false;

		private void SetFamilyHistorianTokens()
		{
			// Starts from a new table, so only the characters set below act as token characters,
			// plus whatever SetSymbolCharacters adds.
			tokenTypeByChar = new Dictionary<char, TokenType>();
			SetTokenCharacter('<', TokenType.NoteStart);
			SetTokenCharacter('|', TokenType.Delimiter);
			SetTokenCharacter('>', TokenType.NoteEnd);
			SetTokenCharacter('{', TokenType.Variable);
			SetTokenCharacter('}', TokenType.Brace);
			// A backslash escapes a token character; the literal fallback in
			// AdjustUnmappedVariable uses it to write braces as text.
			escapeCharacter = '\\';
			SetSymbolCharacters();
		}

		protected override void AdjustTokens()
		{
			if (IsSourceTemplate)
			{
				AdjustTokensForSource();
			}
			else
			{
				AdjustTokensForFact();
			}
		}

		/// <summary>
		/// Fact mode maps every plain Text token through the variable tables, not only ones marked
		/// with '%'.
		/// </summary>
		private void AdjustTokensForFact()
		{
			for (var index = 0; index < tokens.Count; index++)
			{
				var token = tokens[index];
				// A leading '=' marks a function call. The token is swapped for a new Function
				// token holding the text after the '=', e.g. "=Upper(x)" gives "Upper(x)".
				if (token.TokenType == TokenType.Text && token.Text[0] == kFunctionChar)
				{
					tokens[index] = new Token(TokenType.Function, token.Text[1..^0]);
				}
				else if (token.TokenType == TokenType.Text)
				{
					// Text is mapped in place on the existing token object, so the list keeps the
					// same entry with new text.
					token.Text = MapVariable(variableMap, optionMap, kOptionDelimiter, token.Text);
				}
				else if (token.TokenType == TokenType.NoteStart && index < (tokens.Count - 2))
				{
					// The index check above makes sure two tokens follow, because
					// AdjustFormattingCode reads index+1 and index+2.
					AdjustFormattingCode(index);
				}
			}

			// Packing runs after the loop, so the tokens set to Ignore by AdjustFormattingCode are
			// already marked.
			PackTokens();
			if (_addNoteTokens)
			{
				// Fact notes are added with ". " as the first text argument and "M:NOTE" as the
				// variable.
				this.AddNoteTokens(tokens, ". ", "M:NOTE");
			}
		}

		/// <summary>
		/// Source mode maps only Text tokens that start with '%', so other text is left as written.
		/// </summary>
		private void AdjustTokensForSource()
		{
			for (var index = 0; index < tokens.Count; index++)
			{
				var token = tokens[index];
				if (token.TokenType == TokenType.Text && token.Text[0] == kFunctionChar)
				{
					tokens[index] = new Token(TokenType.Function, token.Text[1..^0]);
				}
				else if (token.TokenType == TokenType.Text && token.Text[0] == kDataReferenceChar)
				{
					// Only data references are passed through MapVariable here; an entry with no
					// mapping ends in GetDataReferenceVmi.
					token.Text = MapVariable(variableMap, optionMap, kOptionDelimiter, token.Text);
				}
				else if (token.TokenType == TokenType.NoteStart && index < tokens.Count - 2)
				{
					AdjustFormattingCode(index);
				}
			}

			PackTokens();
			// Source templates always get note tokens, with an empty first text argument and the
			// "SETH" variable.
			this.AddNoteTokens(tokens, "", "SETH");
		}

		/// <summary>
		/// Builds an optionMap key from the last path segment of a variable and its option.
		/// Example: "CUR_PRIN.NAME" with "SURNAME" becomes "CUR_PRIN.NAME:", splits on '.' into
		/// "CUR_PRIN" and "NAME:", and returns "NAME:SURNAME".
		/// </summary>
		protected override string AdjustUnmappedOption(string variable, string option)
		{
			// Adds the delimiter only once, so a variable that already ends in ':' still yields a
			// key like "NAME:SURNAME".
			if (!variable.EndsWith(kOptionDelimiter))
			{
				variable += kOptionDelimiter;
			}
			// Dots are tried first; a name such as "CUR_PRIN.FAMC>HUSB>" therefore gives
			// "FAMC>HUSB>:" plus the option, not the part after the last '>'.
			var routes = variable.Split(".", StringSplitOptions.RemoveEmptyEntries);
			if (routes.Length > 1)
			{
				return routes[routes.Length - 1] + option;
			}
			// Paths joined with '>' only, such as "CUR~WITN>NAME", fall through to here and give
			// "NAME:" plus the option.
			routes = variable.Split(">", StringSplitOptions.RemoveEmptyEntries);
			if (routes.Length > 1)
			{
				return routes[routes.Length - 1] + option;
			}
			// A variable with a single segment has no usable key, and an empty string is returned.
			return string.Empty;
		}

		/// <summary>
		/// Numbers of the capture groups in _roleRe. Count is one more than the last group, which
		/// matches Groups.Count once group 0 is included.
		/// </summary>
		private enum RoleReGroups
		{
			RoleOrOther = 1,
			SingleOrPlural,
			NamePart,
			RoleName,
			Count
		}

		/// <summary>
		/// Matches role text such as "role(single):SURNAME=Witness". Group 1 is role or other,
		/// group 2 the optional "(single)" or "(plural)", group 3 the optional name part with its
		/// leading ':', and group 4 the role name after '='.
		/// </summary>
		private static readonly Regex _roleRe = new Regex(@"^(role|other)(\((?:single|plural)\))?(:[^=]+)?=([^\]]+)$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		/// <summary>
		/// Called for names missing from variableMap. Role patterns are built into a name, '%'
		/// references go to GetDataReferenceVmi, and anything else becomes an escaped literal.
		/// </summary>
		protected override VariableMapInfo AdjustUnmappedVariable(string text, string inputName, string inputOptions)
		{
			var outputName = inputName;
			var match = _roleRe.Match(text);
			// This group-count test is used as the match check for the role pattern.
			if (match.Groups.Count == (int)RoleReGroups.Count)
			{
				var groups = match.Groups;
				// Example trace: "role(single):SURNAME=Witness" gives "R:", then "Witness", then
				// ":1", then ":N", then ":SURNAME", so "R:Witness:1:N:SURNAME". "other=Godparent"
				// gives "RO:Godparent:N".
				outputName = groups[(int)RoleReGroups.RoleOrOther].Value.StartsWithIgnoreCase("role") ? "R:" : "RO:";
				outputName += groups[(int)RoleReGroups.RoleName].Value;
				// Only one of these two suffixes can apply: ":1" for "(single)" or ":2+" for
				// "(plural)". With neither, nothing is added.
				outputName += (groups[(int)RoleReGroups.SingleOrPlural].Value.EqualsIgnoreCase("(single)")) ? ":1" : string.Empty;
				outputName += (groups[(int)RoleReGroups.SingleOrPlural].Value.EqualsIgnoreCase("(plural)")) ? ":2+" : string.Empty;
				outputName += ":N";
				// The name part keeps its leading ':' from the regex, which is the form
				// namePartMap keys use, e.g. ":FULL" becomes ":NP".
				var namePart = groups[(int)RoleReGroups.NamePart].Value;
				if (!namePart.IsNullOrEmpty())
				{
					outputName += AdjustRoleNamePart(namePart);
				}
			}
			else if (inputName[0] == kDataReferenceChar)
			{
				// The '%' test looks at inputName, but the reference is resolved from the full
				// text, which keeps any options.
				return GetDataReferenceVmi(text);
			}
			else
			{
				// The unknown name is emitted as text: the interpolation gives "LIT:\{" + text +
				// "\}", with the braces escaped by backslashes.
				return new VariableMapInfo(inputName, $"LIT:\\{{{text}\\}}", false);
			}

			return new VariableMapInfo(inputName, outputName, false);
		}

		/// <summary>
		/// Maps role name-part options to output options; parts not in the map are passed through
		/// unchanged.
		/// </summary>
		private static readonly Dictionary<string, string> namePartMap = InitializeNamePartMap();
		private static string AdjustRoleNamePart(string namePart) => namePartMap.TryGetValue(namePart, out var outputPart) ? outputPart : namePart;

		/// <summary>
		/// Resolves a '%' data reference in stages: the exact text, then the entry without options,
		/// then an indexed form with [N], then a CUR~CITN.~ prefix. If all fail it throws
		/// UnsupportedException.
		/// </summary>
		private static VariableMapInfo GetDataReferenceVmi(string text)
		{
			// The '%' marks are taken off first, so the variableMap lookups below see plain keys
			// such as "INDI.BIRT.DATE".
			text = text.RemoveQuotes(kDataReferenceChar);
			if (variableMap.TryGetValue(text, out var vmi))
			{
				return vmi;
			}
			(var entry, var options, _) = text.SplitAt(kOptionDelimiter);
			// The split on the first ':' gives entry and options. A known entry keeps its mapping,
			// and options given here are put into a copy instead of changing the shared static
			// entry.
			if (variableMap.TryGetValue(entry, out var vmi2))
			{
				if (options.IsNullOrEmpty())
				{
					return vmi2;
				}
				return new VariableMapInfo(vmi2.InputVariable, vmi2.OptionMapVariable, vmi2.OutputText, options, vmi2.IsPersonVariable);
			}
			(var variableIndex, var index) = GetIndexedRecord(entry);
			// Example: "CUR_PRIN.NAME[2].TYPE" becomes "CUR_PRIN.NAME[N].TYPE" with index 2, maps
			// to "C:NAMES:%:TL", and the '%' becomes "2", giving "C:NAMES:2:TL". An index of 0 is
			// not accepted here.
			if (index > 0 && variableMap.TryGetValue(variableIndex, out var vmi3))
			{
				var outputText = vmi3.OutputText.Replace("%", index.ToString());
				return new VariableMapInfo(variableIndex, outputText, false) { InputOptions = options };
			}
			// The length test requires at least one character past the prefix and the three
			// characters after it. For "CUR~CITN.~ABCDEF" the output text is "DEF".
			if (entry.StartsWithIgnoreCase("CUR~CITN.~") && entry.Length > ("CUR~CITN.~".Length + 3))
			{
				var outputText = entry[("CUR~CITN.~".Length + 3)..];
				return new VariableMapInfo(entry, outputText, false) { InputOptions = options };
			}
			// Every stage failed, so the reference is reported by its entry without options.
			throw new UnsupportedException(string.Format(kFormatVariableError, entry));
		}

		/// <summary>
		/// Replaces each bracketed number with "[N]" and returns the number too. With several
		/// brackets, the last parsed number is the one returned; with none, the index is 0.
		/// </summary>
		private static (string variableIndex, int index) GetIndexedRecord(string inputName)
		{
			var recordIndex = 0;
			// The lambda writes to the local recordIndex, so its value after Replace comes from
			// the last match handled.
			var variableIndex = Regex.Replace(inputName, @"\[(\d+)\]", match => {
				if (int.TryParse(match.Groups[1].Value, out var number))
				{
					recordIndex = number;
					return "[N]";
				}
				// Digits too large for an int fail TryParse; that bracket is removed entirely and
				// the index does not change.
				return string.Empty;
			});
			return (variableIndex, recordIndex);
		}

		/// <summary>
		/// Parses the text of a Function token into an emitter, using the expression lexer and
		/// parser.
		/// </summary>
		protected override IEmitter? ItemFromFunctionCall(string text)
		{
			// All three objects are created together the first time, and the lexer and adapter get
			// this object, which serves as the identifier resolver.
			if (_functionLexer is null)
			{
				_functionLexer = new FamilyHistorian.Lexer(this);
				_adaptor = new FamilyHistorian.Adapter(this);
				_functionParser = new FamilyHistorian.ExpressionParser(_adaptor);
			}
			// The same lexer is tokenized again for each call, so calls have to run one after
			// another on a given parser instance.
			_functionLexer.Tokenize(text);
			return (IEmitter)_functionParser!.ParseExpression(_functionLexer);
		}

		/// <summary>
		/// Identifiers inside function expressions go through the same MapVariable path, tables and
		/// ':' delimiter as template variables.
		/// </summary>
		public string Resolve(string rawIdentifier) => MapVariable(variableMap, optionMap, kOptionDelimiter, rawIdentifier);

		/// <summary>
		/// Turns the three-token sequence NoteStart, Literal, NoteEnd, as written for "&lt;br&gt;"
		/// or "&lt;para&gt;", into one literal. Any other name inside angle brackets is left alone.
		/// </summary>
		private void AdjustFormattingCode(int index)
		{
			// The caller checks that index+2 is in range before this method is called.
			if (tokens[index + 1].TokenType == TokenType.Literal && tokens[index + 2].TokenType == TokenType.NoteEnd)
			{
				var name = tokens[index + 1].Text;
				if (name.EqualsIgnoreCase("br") || name.EqualsIgnoreCase("para"))
				{
					// The first token takes the HTML output ("<br>" for br, "<br><br>" for para,
					// in any letter case), and the other two become Ignore so PackTokens can drop
					// them.
					tokens[index].TokenType = TokenType.Literal;
					tokens[index].Text = name.EqualsIgnoreCase("br") ? "<br>" : "<br><br>";
					tokens[index + 1].TokenType = TokenType.Ignore;
					tokens[index + 2].TokenType = TokenType.Ignore;
				}
			}
		}

		/// <summary>
		/// Runs after items are built. If AddStop is set and no "stop" variable exists, one is
		/// added.
		/// </summary>
		protected override void AdjustItems()
		{
			if (AddStop)
			{
				// Scanning stops at the first "stop" variable, compared without regard to case, so
				// at most one is ever added.
				for (var i = items.Count - 1; i >= 0; i--)
				{
					if (items[i] is EmitVariable variable && variable.VariableText.EqualsIgnoreCase("stop"))
					{
						return;
					}
				}
				// The stop variable goes in before the final item rather than after it.
				items.Insert(items.Count - 1, new EmitVariable("stop"));
			}
		}

		/// <summary>
		/// A static table shared by all instances and read by MapVariable, Resolve and
		/// GetDataReferenceVmi. Keys compare without regard to case, e.g. "indi.birt" finds
		/// "INDI.BIRT".
		/// </summary>
		private static readonly Dictionary<string, VariableMapInfo> variableMap = InitializeVariableMap();
		private static Dictionary<string, VariableMapInfo> InitializeVariableMap()
		{
			// Ordinal, case-insensitive keys let template codes match whatever letter case they
			// are written in.
			var map = new Dictionary<string, VariableMapInfo>(StringComparer.OrdinalIgnoreCase);
			AddVariableMapInfo(map, new VariableMapInfo("stop", "stop", false));
			AddVariableMapInfo(map, new VariableMapInfo("alink", "alink", false));
			AddVariableMapInfo(map, new VariableMapInfo("a/an value", "M:A:Text", false));
			AddVariableMapInfo(map, new VariableMapInfo("abbr", "TL", false));
			AddVariableMapInfo(map, new VariableMapInfo("address", "L:I2:NG:NP", false));
			AddVariableMapInfo(map, new VariableMapInfo("age range", "S:A:TORC:AT", false));
			AddVariableMapInfo(map, new VariableMapInfo("age", "S:A:TEXT:AT", false));
			AddVariableMapInfo(map, new VariableMapInfo("blank", "Suppress", false));
			AddVariableMapInfo(map, new VariableMapInfo("cause", "M:Cause", false));
			AddVariableMapInfo(map, new VariableMapInfo("'children'", "S:WCCHILDREN", false));
			AddVariableMapInfo(map, new VariableMapInfo("date", "D:WP", false));
			AddVariableMapInfo(map, new VariableMapInfo("him/her", "S:PO", false));
			AddVariableMapInfo(map, new VariableMapInfo("his/her", "S:PP", false));
			AddVariableMapInfo(map, new VariableMapInfo("label", "TL", false));
			AddVariableMapInfo(map, new VariableMapInfo("place", "L:IN", false));
			AddVariableMapInfo(map, new VariableMapInfo("_place", "L:NP", false));
			AddVariableMapInfo(map, new VariableMapInfo("_place2", "L:I3:NP", false));
			AddVariableMapInfo(map, new VariableMapInfo("role name", "S:RL", false));
			AddVariableMapInfo(map, new VariableMapInfo("'spouses'", "S:WCPARTNERS", false));
			AddVariableMapInfo(map, new VariableMapInfo("their age ranges", "EXPR:S:age.when-range-template", false));
			AddVariableMapInfo(map, new VariableMapInfo("their ages", "EXPR:S:age.when-template", false));
			AddVariableMapInfo(map, new VariableMapInfo("value", "M:Text", false));
			AddVariableMapInfo(map, new VariableMapInfo("value1", "M:Text", false));
			AddVariableMapInfo(map, new VariableMapInfo("value2", "M:Text2", false));
			AddVariableMapInfo(map, new VariableMapInfo("value3", "M:Text3", false));
			AddVariableMapInfo(map, new VariableMapInfo("value4", "M:Text4", false));
			AddVariableMapInfo(map, new VariableMapInfo("value5", "M:Text5", false));
			AddVariableMapInfo(map, new VariableMapInfo("value6", "M:Text6", false));
			AddVariableMapInfo(map, new VariableMapInfo("value7", "M:Text7", false));
			AddVariableMapInfo(map, new VariableMapInfo("value8", "M:Text8", false));
			AddVariableMapInfo(map, new VariableMapInfo("value9", "M:Text9", false));
			AddVariableMapInfo(map, new VariableMapInfo("note", "M:Note:PFP", false));
			AddVariableMapInfo(map, new VariableMapInfo("inline-note", "M:Note", false));
			AddVariableMapInfo(map, new VariableMapInfo("note1", "M:Note", false));
			AddVariableMapInfo(map, new VariableMapInfo("note2", "M:Note2", false));
			AddVariableMapInfo(map, new VariableMapInfo("note3", "M:Note3", false));
			AddVariableMapInfo(map, new VariableMapInfo("note4", "M:Note4", false));
			AddVariableMapInfo(map, new VariableMapInfo("note5", "M:Note5", false));
			AddVariableMapInfo(map, new VariableMapInfo("note6", "M:Note6", false));
			AddVariableMapInfo(map, new VariableMapInfo("note7", "M:Note7", false));
			AddVariableMapInfo(map, new VariableMapInfo("note8", "M:Note8", false));
			AddVariableMapInfo(map, new VariableMapInfo("note9", "M:Note9", false));
			// Entries from here on pass true as the flag that the five-argument constructor takes
			// from IsPersonVariable.
			AddVariableMapInfo(map, new VariableMapInfo("couple", "P", true));
			AddVariableMapInfo(map, new VariableMapInfo("individual", "S", true));
			AddVariableMapInfo(map, new VariableMapInfo("individual's", "S:PP", true));
			AddVariableMapInfo(map, new VariableMapInfo("individual/him/her", "S", true));
			AddVariableMapInfo(map, new VariableMapInfo("principal", "P", true));
			AddVariableMapInfo(map, new VariableMapInfo("principals", "P", true));
			AddVariableMapInfo(map, new VariableMapInfo("spouse", "PO", true));
			AddVariableMapInfo(map, new VariableMapInfo("spouse/her/him", "PO", true));
			AddVariableMapInfo(map, new VariableMapInfo("others", "WO", true));
			AddVariableMapInfo(map, new VariableMapInfo("INDI", "S", true));
			AddVariableMapInfo(map, new VariableMapInfo("INDI.BIRT", "S:PB", true));
			AddVariableMapInfo(map, new VariableMapInfo("INDI.BIRT.DATE", "S:PB:D", true));
			AddVariableMapInfo(map, new VariableMapInfo("INDI.BIRT.PLAC", "S:PB:L:NP", true));
			AddVariableMapInfo(map, new VariableMapInfo("INDI.DEAT", "S:PD", true));
			AddVariableMapInfo(map, new VariableMapInfo("INDI.DEAT.DATE", "S:PD:D", true));
			AddVariableMapInfo(map, new VariableMapInfo("INDI.DEAT.PLAC", "S:PD:L:NP", true));
			AddVariableMapInfo(map, new VariableMapInfo("INDI.NAME", "S:N", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN", "C", true));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.NAME", "C:N", false));
			// A '%' in output text stands for the record number: GetDataReferenceVmi swaps in the
			// number found in the [digits] of the input.
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.NAME[N]", "C:NAMES:%:N", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.NAME.TYPE", "C:NAMES:1:TL", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.NAME[N].TYPE", "C:NAMES:%:TL", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.FAMC>HUSB>", "C:FATHER", true));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.FAMC>WIFE>", "C:MOTHER", true));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.BIRT", "C:PB:D:WP", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.BIRT.DATE", "C:PB:D:WP", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.BIRT.PLAC", "C:PB:L:NP", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.DEAT", "C:PD:D:WP", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.DEAT.DATE", "C:PD:D:WP", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.DEAT.PLAC", "C:PD:L:NP", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.DEAT.AGE", "C:PD:A:TEXT", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN.DEAT.AGE_AT", "C:PD:A:TORC", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN2", "CO", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN2.NAME", "CO:N", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN2.NAME[N]", "CO:NAMES:%:N", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN2.NAME.TYPE", "CO:NAMES:1:TL", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN2.NAME[N].TYPE", "CO:NAMES:%:TL", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN2.FAMC>HUSB>", "CO:FATHER", true));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN2.FAMC>WIFE>", "CO:MOTHER", true));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN2.BIRT.DATE", "CO:PB:D:WP", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR_PRIN2.DEAT.DATE", "CO:PD:D:WP", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN>", "S", true));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN>NAME", "S:N", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN>NAME[N]", "S:NAMES:%:N", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN>NAME.TYPE", "S:NAMES:1:TL", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN>NAME[N].TYPE", "S:NAMES:%:TL", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN.NAME", "S:N", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN.NAME.TYPE", "S:NAMES:1:TL", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN.NAME[N].TYPE", "S:NAMES:%:TL", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN>FAMC>HUSB", "S:FATHER", true));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN>FAMC>WIFE", "S:MOTHER", true));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN>SEX", "S:GENDER", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN.NOTE2", "WM", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~WITN.ROLE", "S:RL", false));
			AddVariableMapInfo(map, new VariableMapInfo("FACT", "T", false));
			AddVariableMapInfo(map, new VariableMapInfo("FACT.ADDR", "L:I2:RAW", false));
			AddVariableMapInfo(map, new VariableMapInfo("FACT.AGE", "S:A:TEXT", false));
			AddVariableMapInfo(map, new VariableMapInfo("FACT.AGE_AT", "S:A:TORC", false));
			AddVariableMapInfo(map, new VariableMapInfo("FACT.DATE", "D", false));
			AddVariableMapInfo(map, new VariableMapInfo("FACT.DATE:AGE_AT", "S:A:TORC", false));
			AddVariableMapInfo(map, new VariableMapInfo("FACT.NOTE2", "M:Note", false));
			AddVariableMapInfo(map, new VariableMapInfo("FACT.PLAC", "L:RAW", false));
			AddVariableMapInfo(map, new VariableMapInfo("FACT.PLAC>LATLONG", "L:LATLONG", false));
			AddVariableMapInfo(map, new VariableMapInfo("FACT.TYPE", "M:TYPE", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.DATA.TEXT", "TEXT", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.NOTE", "NOTE", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.NOTE2", "NOTE2", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.NOTE3", "NOTE3", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.NOTE4", "NOTE4", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.NOTE5", "NOTE5", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.NOTE6", "NOTE6", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.NOTE7", "NOTE7", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.NOTE8", "NOTE8", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.NOTE9", "NOTE9", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.TITL", "TITLE", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.REPO>", "Repository.Name", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.REPO>ADDR", "Repository.Address", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.REPO>CALN", "Repository.CallNumber", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.REPO.CALN", "Repository.CallNumber", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.REPO>NOTE", "Repository.Note", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.REPO.NOTE", "Repository.Note", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.REPO>PHON", "Repository.Phone", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.REPO.PHON", "Repository.Phone", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.REPO>REFN", "Repository.ReferenceNumber", false));
			AddVariableMapInfo(map, new VariableMapInfo("SOUR.REPO.REFN", "Repository.ReferenceNumber", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~CITN.NOTE2", "CitationNote", false));
			AddVariableMapInfo(map, new VariableMapInfo("CUR~CITN.DATA.DATE", "EntryDate:Date", false));
			return map;
		}

		/// <summary>
		/// Keys have the "SEGMENT:OPTION" form that AdjustUnmappedOption builds, such as
		/// "NAME:SURNAME" or "DATE:YEAR", and compare without regard to case.
		/// </summary>
		private static readonly Dictionary<string, string> optionMap = InitializeOptionMap();
		private static Dictionary<string, string> InitializeOptionMap() => new(StringComparer.OrdinalIgnoreCase) {
			{ "DATE:YEAR", "Y:NP" },
			{ "DATE:FULL", "NP" },
			{ "DATE:LONG", "NP" },
			{ "DATE:ABBREV", "NP" },
			{ "DATE:ABBREV2", "NP" },
			{ "DATE:ABBREV4", "NP" },
			{ "DATE:DAY_OF_WEEK", "IGNORE" },
			{ "NAME:FIRST", "FIRST" },
			{ "NAME:FULL", "NP" },
			{ "NAME:GIVEN", "NAMEUSED" },
			{ "NAME:GIVEN_ALL", "GIVEN" },
			{ "NAME:MIDDLE", "MIDDLE" },
			{ "NAME:PREFERRED", "NP:FULLUSED" },
			{ "NAME:SURNAME", "SURNAME" },
			{ "NAME[N]:FIRST", "FIRST" },
			{ "NAME[N]:FULL", "NP" },
			{ "NAME[N]:GIVEN", "NAMEUSED" },
			{ "NAME[N]:GIVEN_ALL", "GIVEN" },
			{ "NAME[N]:MIDDLE", "MIDDLE" },
			{ "NAME[N]:PREFERRED", "NP:FULLUSED" },
			{ "NAME[N]:SURNAME", "SURNAME" },
			{ "FACT.ADDR:TIDY", "CLEAN:NP:NS" },
			{ "FACT.PLAC:TIDY", "CLEAN:NP:NS" },
			{ "VALUE:A", "A" },
			{ "VALUE1:A", "A" },
			{ "VALUE2:A", "A" },
			{ "VALUE3:A", "A" },
			{ "VALUE4:A", "A" },
			{ "VALUE5:A", "A" },
			{ "VALUE6:A", "A" },
			{ "VALUE7:A", "A" },
			{ "VALUE8:A", "A" },
			{ "VALUE9:A", "A" }
		};
		/// <summary>
		/// Keys keep the leading ':' captured by the role pattern's name-part group, so a captured
		/// ":GIVEN" maps straight to ":NAMEUSED".
		/// </summary>
		private static Dictionary<string, string> InitializeNamePartMap() => new(StringComparer.OrdinalIgnoreCase) {
			{ ":FIRST", ":FIRST" },
			{ ":FULL", ":NP" },
			{ ":GIVEN", ":NAMEUSED" },
			{ ":GIVEN_ALL", ":GIVEN" },
			{ ":MIDDLE", ":MIDDLE" },
			{ ":PREFERRED", ":NP:FULLUSED" },
			{ ":SURNAME", ":SURNAME" }
		};
	}
}
