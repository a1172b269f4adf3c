/*
 * Translates RootsMagic-style sentence templates into this project's variable syntax. The
 * constructor installs RootsMagic token characters, with '/' as the escape, a switch parser, and
 * an "sc" tag pair that becomes a span with class "gs-sc". As text tokens are added, their '/'
 * escapes are rewritten to backslash escapes. AdjustTokens then takes one of two paths chosen by
 * IsSourceTemplate: fact templates map variable names and options through two static
 * case-insensitive tables and may get note tokens, while source templates always get "SETH" note
 * tokens. On both paths a trailing "." text token becomes the stop variable.
 */
using CalnoVia.Properties;
using CalnoVia.RootsMagic;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using System.Text;

namespace GedSite.Variables
{
	/// <summary>
	/// Represents a parser that accepts an input source syntax that conforms to RootsMagic sentences and
	/// molds them to the current project.
	/// </summary>
	internal sealed class RootsMagicParser : Parser
	{
		public RootsMagicParser(bool addNoteTokens, string witnessNoteOption)
		{
			this.addNoteTokens = addNoteTokens;
			// The option is mapped once here, so every template parsed by this instance uses the
			// same added note variable.
			_addedNoteVariable = GetAddedNoteVariableOption(witnessNoteOption);
			SetRootsMagicTokens();
			SwitchVariableParser = new RootsMagicSwitchParser();
			AddHtmlTag("sc", "<span class=\"gs-sc\">");
			AddHtmlTag("/sc", "</span>");
		}

		/// <summary>
		/// A null or unrecognized option name falls to the discard arm and gives an empty string.
		/// </summary>
		private static string GetAddedNoteVariableOption(string witnessNoteOption)
		{
			return witnessNoteOption switch
			{
				"by-subject-type" => "M:NORWN",
				"fact-note" => "M:NOTE",
				"fact-and-witness" => "M:NANDWN",
				"witness-or-fact" => "M:WNORN",
				"witness-note" => "WM",
				"witness-and-fact" => "M:WNANDN",
				_ => string.Empty
			};
		}

		/// <summary>
		/// Indicates whether or not the entered source template is defining a source
		/// (<see langword="true"/>) vs. defining a fact (<see langword="false"/>).
		/// </summary>
		public bool IsSourceTemplate { get => _isSourceTemplate; set => _isSourceTemplate = value; }

		private void SetRootsMagicTokens()
		{
			// Building a new table replaces any token characters already set, so only these
			// delimiters and the symbol characters mark structure.
			tokenTypeByChar = new Dictionary<char, TokenType>();
			SetTokenCharacter('<', TokenType.SwitchStart);
			SetTokenCharacter('|', TokenType.SwitchAlternativeSeparator);
			SetTokenCharacter('>', TokenType.SwitchEnd);
			SetTokenCharacter('[', TokenType.VariableStart);
			SetTokenCharacter(']', TokenType.VariableEnd);
			escapeCharacter = kEscapeCharacterRM;
			SetSymbolCharacters();
		}

		/// <summary>
		/// IsSourceTemplate selects the path, so it must be set before the base parser calls this.
		/// </summary>
		protected override void AdjustTokens()
		{
			if (IsSourceTemplate)
				AdjustTokensForSource();
			else
				AdjustTokensForFact();
		}

		private void AdjustTokensForFact()
		{
			for (int ixToken = 0; ixToken < tokens.Count; ixToken++)
			{
				Token token = tokens[ixToken];
				// Variable names are always remapped, but an option is remapped only when it has
				// text, so empty options are left as they are.
				if (token.TokenType == TokenType.VariableName || (token.TokenType == TokenType.VariableOption && token.Text?.Length > 0))
					token.Text = MapVariable(_variableMap, _optionMap, ':', token.Text);
			}
			// Indexing from the end requires at least one token.
			Token lastToken = tokens[^1];
			// Only a token whose whole text is "." qualifies; a text token such as "Paris." keeps
			// its period as text.
			if (lastToken.TokenType == TokenType.Text && lastToken.Text.Equals("."))
			{
				lastToken.TokenType = TokenType.VariableName;
				lastToken.Text = "stop";
			}
			// Fact note tokens are added only when the constructor asked for them, using a
			// single-space string and the variable derived from the witness-note option.
			if (addNoteTokens)
				this.AddNoteTokens(tokens, " ", _addedNoteVariable);
		}

		private void AdjustTokensForSource()
		{
			Token lastToken = tokens[^1];
			if (lastToken.TokenType == TokenType.Text && lastToken.Text.Equals("."))
			{
				lastToken.TokenType = TokenType.VariableName;
				lastToken.Text = "stop";
			}
			// Source templates always receive note tokens, with an empty string where facts pass a
			// space.
			this.AddNoteTokens(tokens, "", "SETH");
		}

		protected override bool IsValidEscape(char charEscaped)
		{
			// Only these five characters may follow '/' as an escape; any other character leaves
			// the slash as ordinary text.
			return "<>/[]".IndexOf(charEscaped) != -1;
		}

		protected override VariableMapInfo AdjustUnmappedVariable(string text, string inputName, string inputOptions)
		{
			// For sources the unmapped name is kept with its options and a false flag; facts also
			// get an "RO:"-prefixed form, so "occupation" yields "RO:occupation", with a true
			// flag.
			if (IsSourceTemplate)
				return new VariableMapInfo(inputName, inputName, inputOptions, false);
			return new VariableMapInfo(inputName, inputName, "RO:" + inputName, inputOptions, true);
		}

		protected override void AddToken(List<Token> tokens, Token token)
		{
			// Only text tokens have escapes rewritten; variable, option and switch tokens are
			// added unchanged.
			if (token.TokenType == TokenType.Text)
				token.Text = FixEscapes(token.Text);
			tokens.Add(token);
		}

		private string FixEscapes(string text)
		{
			// With no '/' in the text, the same string is returned without building a copy.
			if (text.IndexOf(kEscapeCharacterRM) == -1)
				return text;

			StringBuilder sb = new StringBuilder(text.Length);
			for (int pos = 0; pos < text.Length; pos++)
			{
				char ch = text[pos];
				if (ch != kEscapeCharacterRM)
					sb.Append(ch);
				else
				{
					// Traces: "a/[b" becomes "a\[b"; "a/b" stays "a/b" because 'b' is not a valid
					// escape; a trailing '/' is kept, since no character follows it.
					if (pos < text.Length - 1 && IsValidEscape(text[pos + 1]))
					{
						sb.Append(kEscapeCharacter);
						// The pre-increment consumes the escaped character, so "//" becomes "\/"
						// and the second slash is not treated as another escape.
						sb.Append(text[++pos]);
					}
					else
						sb.Append(ch);
				}
			}
			return sb.ToString();
		}

		private static Dictionary<string, VariableMapInfo> InitializeVariableMap()
		{
			// Ordinal case-insensitive keys let "Date" and "DATE" match "date".
			Dictionary<string, VariableMapInfo> variableMap = new Dictionary<string, VariableMapInfo>(StringComparer.OrdinalIgnoreCase);
			// The final argument is true only for the person-related names, from p1 through wife,
			// and false for every other entry.
			AddVariableMapInfo(variableMap, new VariableMapInfo("stop", "stop", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("alink", "alink", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("date", "D:WP", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("place", "L:ND:IN", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("placedetails", "L:I2:CG:AT", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("desc", "M:Text", false));
			// desc and desc1 are aliases for the same target, as are p1 and husband, and p2,
			// principal2 and wife.
			AddVariableMapInfo(variableMap, new VariableMapInfo("desc1", "M:Text", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("desc2", "M:Text2", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("desc3", "M:Text3", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("desc4", "M:Text4", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("desc5", "M:Text5", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("desc6", "M:Text6", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("desc7", "M:Text7", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("desc8", "M:Text8", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("desc9", "M:Text9", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("note", "M:Note", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("note1", "M:Note1", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("note2", "M:Note2", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("note3", "M:Note3", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("note4", "M:Note4", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("note5", "M:Note5", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("note6", "M:Note6", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("note7", "M:Note7", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("note8", "M:Note8", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("note9", "M:Note9", false));
			AddVariableMapInfo(variableMap, new VariableMapInfo("p1", "P1", true));
			AddVariableMapInfo(variableMap, new VariableMapInfo("p2", "P2", true));
			AddVariableMapInfo(variableMap, new VariableMapInfo("children", "S:Children", true));
			AddVariableMapInfo(variableMap, new VariableMapInfo("couple", "P", true));
			AddVariableMapInfo(variableMap, new VariableMapInfo("husband", "P1", true));
			AddVariableMapInfo(variableMap, new VariableMapInfo("otherpersons", "WO", true));
			AddVariableMapInfo(variableMap, new VariableMapInfo("person", "C", true));
			AddVariableMapInfo(variableMap, new VariableMapInfo("spouse", "CO", true));
			AddVariableMapInfo(variableMap, new VariableMapInfo("principal2", "P2", true));
			AddVariableMapInfo(variableMap, new VariableMapInfo("thisperson", "S", true));
			AddVariableMapInfo(variableMap, new VariableMapInfo("wife", "P2", true));
			return variableMap;
		}

		private static Dictionary<string, string> InitializeOptionMap()
		{
			// Keys are either bare options or variable-qualified ones such as "place:at";
			// "place:original" maps to an empty string.
			Dictionary<string, string> optionMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
			{
				{ "age", "A:AT" },
				{ "age:plain", "A:NP" },
				{ "at", "AT" },
				{ "commas", "COMMAS" },
				{ "casual", "N:CASUAL" },
				{ "count", "#" },
				{ "first", "N:FIRST" },
				{ "given", "N:GIVEN" },
				{ "heshe", "PS" },
				{ "heshe:caps", "PS:CAPS" },
				{ "himher", "PO" },
				{ "himher:caps", "PO:CAPS" },
				{ "hisher", "PP" },
				{ "hisher:caps", "PP:CAPS" },
				{ "id", "ID" },
				{ "poss", "N:POSS" },
				{ "suffix", "N:SUFFIX" },
				{ "title", "N:TITLE" },
				{ "role", "RL" },
				{ "surname", "N:SURNAME" },
				// Date specific
				{ "date:plain", "NP" },
				{ "date:year", "Y:NP" },
				{ "date:simple", "NP" },
				// Description specific
				{ "desc:a", "A" },
				{ "desc1:a", "A" },
				{ "desc2:a", "A" },
				{ "desc3:a", "A" },
				{ "desc4:a", "A" },
				{ "desc5:a", "A" },
				{ "desc6:a", "A" },
				{ "desc7:a", "A" },
				{ "desc8:a", "A" },
				{ "desc9:a", "A" },
				// Place specific
				{ "place:at", "AT" },
				{ "placedetails:at", "AT" },
				{ "place:first", "FIRST" },
				{ "placedetails:first", "FIRST" },
				{ "place:in", "IN" },
				{ "placedetails:in", "IN" },
				{ "place:last", "LAST" },
				{ "placedetails:last", "LAST" },
				{ "place:original", "" },
				{ "place:reverse", "REVPERIOD" },
				{ "place:reversecomma", "REVCOMMA" },
				{ "place:plain", "NP" },
				{ "placedetails:plain", "NP" },
				{ "place:simple", "NP" },
				{ "place:short", "SHORT" },
			};
			return optionMap;
		}

		/// <summary>
		/// Both tables are built once and shared by every parser instance; readonly fixes only the
		/// references, not the contents.
		/// </summary>
		private static readonly Dictionary<string, VariableMapInfo> _variableMap = InitializeVariableMap();
		private static readonly Dictionary<string, string> _optionMap = InitializeOptionMap();
		private const char kEscapeCharacter = '\\';
		/// <summary>
		/// A RootsMagic '/' escape is rewritten to kEscapeCharacter in text tokens.
		/// </summary>
		private const char kEscapeCharacterRM = '/';
		private readonly bool addNoteTokens;
		private readonly string _addedNoteVariable;
		/// <summary>
		/// Set by callers to choose between the source and fact adjustment paths.
		/// </summary>
		private bool _isSourceTemplate;
	}
}
