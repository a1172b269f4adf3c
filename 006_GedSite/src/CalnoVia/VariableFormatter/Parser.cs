using System.Text;
using CalnoVia.ApplicationSpecific;
using CalnoVia.Genealogy;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// Parses a template once into the emitters the <see cref="Formatter"/> runs. This base reads
/// GedSite's own syntax: [variable], &lt;conditional section|alternative&gt;, backslash escapes.
/// A dialect parser sets its own token characters and maps its variable names onto variable
/// codes. The steps: <see cref="AdjustTemplate"/>, <see cref="Lexer"/>, variables joined into
/// single tokens, switches found (<see cref="HandleSwitch"/>), <see cref="AdjustTokens"/>, the
/// emitters made (ending with <see cref="EmitEnd"/>), <see cref="AdjustItems"/>.
/// </summary>
public class Parser : IParser
{
	private const char kBackslash = '\\';

	protected Dictionary<char, TokenType> tokenTypeByChar;
	protected char escapeCharacter;
	protected char[] tokenSymbols = Array.Empty<char>();
	protected List<Token> tokens = new List<Token>();
	protected List<IEmitter> items = new List<IEmitter>();

	private readonly Dictionary<string, string> _htmlTags = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

	public Parser()
	{
		tokenTypeByChar = new Dictionary<char, TokenType>();
		SetTokenCharacter('[', TokenType.VariableStart);
		SetTokenCharacter(']', TokenType.VariableEnd);
		SetTokenCharacter('<', TokenType.SwitchStart);
		SetTokenCharacter('|', TokenType.SwitchAlternativeSeparator);
		SetTokenCharacter('>', TokenType.SwitchEnd);
		escapeCharacter = kBackslash;
		SetSymbolCharacters();
	}

	/// <summary>Recognises switches at section starts (none: every section is conditional).</summary>
	public ISwitchParser? SwitchVariableParser { get; set; }

	public virtual List<IEmitter> ParseFormat(string template)
	{
		tokens = Lexer(AdjustTemplate(template ?? string.Empty));
		items = new List<IEmitter>();
		if (tokens.Count == 0)
		{
			items.Add(new EmitEnd());
			return items;
		}

		JoinVariables();
		FindSwitches();
		AdjustTokens();
		MakeItems();
		AdjustItems();
		return items;
	}

	#region Dialect settings

	protected void SetTokenCharacter(char c, TokenType tokenType)
	{
		tokenTypeByChar[c] = tokenType;
	}

	/// <summary>Sets the characters the lexer stops at: the token characters and the escape.</summary>
	protected void SetSymbolCharacters()
	{
		var symbols = new List<char>(tokenTypeByChar.Keys);
		if (escapeCharacter != '\0')
		{
			symbols.Add(escapeCharacter);
		}
		tokenSymbols = symbols.ToArray();
	}

	/// <summary>A variable named <paramref name="name"/> is replaced by the HTML.</summary>
	protected void AddHtmlTag(string name, string html)
	{
		_htmlTags[name] = html;
	}

	protected static void AddVariableMapInfo(Dictionary<string, VariableMapInfo> map, VariableMapInfo info)
	{
		map[info.InputVariable] = info;
	}

	#endregion

	#region Overridable steps

	protected virtual string AdjustTemplate(string template) => template;

	protected virtual bool IsValidEscape(char charEscaped) => charEscaped == escapeCharacter || tokenTypeByChar.ContainsKey(charEscaped);

	/// <summary>
	/// Splits the template at the token characters. Escapes stay in the text. Plain text is
	/// <see cref="TokenType.Text"/>, or <see cref="TokenType.Literal"/> in dialects whose variables
	/// are written &lt;name&gt; or {name} (there the text inside those is Text).
	/// </summary>
	protected virtual List<Token> Lexer(string text)
	{
		var result = new List<Token>();
		var sb = new StringBuilder();
		bool literalText = tokenTypeByChar.ContainsValue(TokenType.SwitchOpen) || tokenTypeByChar.ContainsValue(TokenType.Variable);
		bool inVariable = false;

		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == escapeCharacter && escapeCharacter != '\0' && i + 1 < text.Length && IsValidEscape(text[i + 1]))
			{
				sb.Append(c).Append(text[++i]);
			}
			else if (tokenTypeByChar.TryGetValue(c, out TokenType tokenType))
			{
				AddText(result, sb, inVariable || !literalText ? TokenType.Text : TokenType.Literal);
				AddToken(result, new Token(tokenType));
				if (tokenType is TokenType.VariableStart or TokenType.SwitchOpen or TokenType.Variable)
				{
					inVariable = true;
				}
				else if (tokenType is TokenType.VariableEnd or TokenType.SwitchClose or TokenType.Brace)
				{
					inVariable = false;
				}
			}
			else
			{
				sb.Append(c);
			}
		}
		AddText(result, sb, inVariable || !literalText ? TokenType.Text : TokenType.Literal);
		return result;
	}

	private void AddText(List<Token> result, StringBuilder sb, TokenType tokenType)
	{
		if (sb.Length > 0)
		{
			AddToken(result, new Token(tokenType, sb.ToString()));
			sb.Length = 0;
		}
	}

	/// <summary>Adds a token; text that follows text of the same kind joins it.</summary>
	protected virtual void AddToken(List<Token> tokens, Token token)
	{
		if (token.TokenType is TokenType.Text or TokenType.Literal && tokens.Count > 0)
		{
			Token last = tokens[tokens.Count - 1];
			if (last.TokenType == token.TokenType && last is not SwitchToken)
			{
				last.Text += token.Text;
				return;
			}
		}
		tokens.Add(token);
	}

	/// <summary>
	/// Called for each section start: when the switch parser recognises a switch in the text after
	/// it, the start becomes a <see cref="SwitchToken"/>.
	/// </summary>
	protected virtual bool HandleSwitch(int index)
	{
		if (SwitchVariableParser is null || index + 1 >= tokens.Count)
		{
			return false;
		}
		Token next = tokens[index + 1];
		if (next.TokenType is not (TokenType.Text or TokenType.Literal) || !SwitchVariableParser.Parse(tokens, index, next.Text))
		{
			return false;
		}

		var switchToken = new SwitchToken(SwitchVariableParser);
		tokens[index] = switchToken;
		if (SwitchVariableParser.SwitchType == SwitchType.Conditional)
		{
			next.TokenType = TokenType.SwitchVariable;
			next.Text = (SwitchVariableParser.AlternativeText ?? string.Empty).Trim();
			switchToken.SwitchVariable = next.Text;
			switchToken.VariableToken = next;
		}
		else
		{
			next.Text = SwitchVariableParser.AlternativeText ?? string.Empty;
		}
		return true;
	}

	protected virtual void AdjustTokens()
	{
	}

	protected virtual void AdjustItems()
	{
	}

	protected virtual VariableMapInfo? AdjustUnmappedVariable(string text, string inputName, string? inputOptions)
	{
		return new VariableMapInfo(inputName, inputName, inputName, inputOptions, false);
	}

	protected virtual string AdjustUnmappedOption(string variable, string option) => option;

	/// <summary>The emitter for a function call ({=Function(...)}), or null.</summary>
	protected virtual IEmitter? ItemFromFunctionCall(string text) => null;

	#endregion

	#region Helpers for the dialects

	/// <summary>
	/// Maps a dialect's variable ("name" + delimiter + options) onto a variable code: the name
	/// through <paramref name="variableMap"/> (else <see cref="AdjustUnmappedVariable"/>), each
	/// option through <paramref name="optionMap"/> as "name:option" or "option" (else
	/// <see cref="AdjustUnmappedOption"/>); the mapped options follow the code after ':'.
	/// </summary>
	protected string MapVariable(Dictionary<string, VariableMapInfo> variableMap, Dictionary<string, string> optionMap, char delimiter, string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}

		string inputName = text;
		string? inputOptions = null;
		if (!variableMap.TryGetValue(text, out VariableMapInfo? info))
		{
			int index = delimiter == '\0' ? -1 : text.IndexOf(delimiter);
			if (index != -1)
			{
				inputName = text.Substring(0, index);
				inputOptions = text.Substring(index + 1);
			}
			if (!variableMap.TryGetValue(inputName, out info))
			{
				info = AdjustUnmappedVariable(text, inputName, inputOptions);
				if (info is null)
				{
					return text;
				}
				inputOptions = null;
			}
		}

		var sb = new StringBuilder(string.IsNullOrEmpty(info.OutputText) ? inputName : info.OutputText);
		AppendOptions(sb, optionMap, delimiter, info.OptionMapVariable, info.InputOptions);
		AppendOptions(sb, optionMap, delimiter, info.OptionMapVariable, inputOptions);
		return sb.ToString();
	}

	private void AppendOptions(StringBuilder sb, Dictionary<string, string> optionMap, char delimiter, string variable, string? options)
	{
		if (string.IsNullOrEmpty(options))
		{
			return;
		}
		if (optionMap.TryGetValue(variable + ":" + options, out string? mapped) || optionMap.TryGetValue(options!, out mapped))
		{
			AppendOption(sb, mapped);
			return;
		}
		foreach (string option in options!.Split(delimiter == '\0' ? ':' : delimiter))
		{
			if (option.Length == 0)
			{
				continue;
			}
			if (!optionMap.TryGetValue(variable + ":" + option, out mapped) && !optionMap.TryGetValue(option, out mapped))
			{
				mapped = AdjustUnmappedOption(variable, option);
			}
			AppendOption(sb, mapped);
		}
	}

	private static void AppendOption(StringBuilder sb, string? option)
	{
		if (!string.IsNullOrEmpty(option))
		{
			sb.Append(':').Append(option);
		}
	}

	/// <summary>
	/// Joins {name} tokens (a <see cref="TokenType.Variable"/> opener, the name or function,
	/// a <see cref="TokenType.Brace"/>) into one token and drops the ignored tokens.
	/// </summary>
	protected void PackTokens()
	{
		var packed = new List<Token>(tokens.Count);
		for (int i = 0; i < tokens.Count; i++)
		{
			Token token = tokens[i];
			if (token.TokenType == TokenType.None)
			{
				continue;
			}
			if (token.TokenType == TokenType.Variable && token.Text.Length == 0)
			{
				int j = i + 1;
				Token? name = null;
				if (j < tokens.Count && tokens[j].TokenType is TokenType.Text or TokenType.Function)
				{
					name = tokens[j++];
				}
				if (j >= tokens.Count || tokens[j].TokenType != TokenType.Brace)
				{
					throw Unbalanced(TokenType.Variable, TokenType.Brace);
				}
				packed.Add(name?.TokenType == TokenType.Function ? name : new Token(TokenType.Variable, name?.Text ?? string.Empty));
				i = j;
				continue;
			}
			if (token.TokenType == TokenType.Brace)
			{
				throw Unbalanced(TokenType.Variable, TokenType.Brace);
			}
			packed.Add(token);
		}
		tokens = packed;
	}

	/// <summary>The index of the first item from <paramref name="start"/> on that matches, or -1.</summary>
	protected int FindItem(int start, Func<IEmitter, bool> match)
	{
		for (int i = start; i < items.Count; i++)
		{
			if (match(items[i]))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// As <see cref="FindItem"/>, within the conditional expression that <paramref name="start"/>
	/// lies in: nested conditionals are passed over, and the search stops at its end.
	/// </summary>
	protected int FindItemInConditional(int start, Func<IEmitter, bool> match)
	{
		int depth = 0;
		for (int i = start; i < items.Count; i++)
		{
			IEmitter item = items[i];
			if (depth == 0 && match(item))
			{
				return i;
			}
			if (item is EmitConditionalExprStart)
			{
				depth++;
			}
			else if (item is EmitConditionalExprEnd && --depth < 0)
			{
				return -1;
			}
		}
		return -1;
	}

	#endregion

	#region Steps

	/// <summary>Turns each [name] (or &lt;name&gt;) into one <see cref="TokenType.Variable"/> token.</summary>
	private void JoinVariables()
	{
		for (int i = 0; i < tokens.Count; i++)
		{
			TokenType tokenType = tokens[i].TokenType;
			if (tokenType is TokenType.VariableEnd or TokenType.SwitchClose)
			{
				throw Unbalanced(tokenType == TokenType.VariableEnd ? TokenType.VariableStart : TokenType.SwitchOpen, tokenType);
			}
			if (tokenType is not (TokenType.VariableStart or TokenType.SwitchOpen))
			{
				continue;
			}

			TokenType close = tokenType == TokenType.VariableStart ? TokenType.VariableEnd : TokenType.SwitchClose;
			int j = i + 1;
			string name = string.Empty;
			if (j < tokens.Count && tokens[j].TokenType is TokenType.Text or TokenType.Literal)
			{
				name = tokens[j++].Text;
			}
			if (j >= tokens.Count || tokens[j].TokenType != close)
			{
				throw Unbalanced(tokenType, close);
			}
			tokens.RemoveRange(i + 1, j - i);
			tokens[i] = _htmlTags.TryGetValue(name, out string? html)
				? new Token(TokenType.Literal, html)
				: new Token(TokenType.Variable, name);
		}
	}

	private void FindSwitches()
	{
		for (int i = 0; i < tokens.Count; i++)
		{
			if (tokens[i].TokenType != TokenType.SwitchStart || tokens[i] is SwitchToken || !HandleSwitch(i))
			{
				continue;
			}
			if (tokens[i] is SwitchToken switchToken && switchToken.VariableToken is null && switchToken.SwitchVariable.Length > 0)
			{
				for (int j = i + 1; j < tokens.Count && tokens[j].TokenType is not (TokenType.SwitchAlternativeSeparator or TokenType.SwitchEnd); j++)
				{
					if (tokens[j].TokenType is TokenType.Variable or TokenType.SwitchVariable && tokens[j].Text == switchToken.SwitchVariable)
					{
						switchToken.VariableToken = tokens[j];
						break;
					}
				}
			}
		}
	}

	private void MakeItems()
	{
		var sections = new Stack<EmitSwitchStart>();
		int conditionals = 0;
		for (int i = 0; i < tokens.Count; i++)
		{
			Token token = tokens[i];
			if (token is SwitchToken switchToken)
			{
				var switchStart = new EmitSwitchStart(switchToken.SwitchOperator, switchToken.VariableToken?.Text ?? switchToken.SwitchVariable, switchToken.SwitchType);
				items.Add(switchStart);
				sections.Push(switchStart);
				if (switchToken.SwitchType == SwitchType.RootsMagic)
				{
					// the operator and the tested variable come before the first alternative
					while (i + 1 < tokens.Count && tokens[i + 1].TokenType is not (TokenType.SwitchAlternativeSeparator or TokenType.SwitchEnd))
					{
						i++;
					}
					if (i + 1 < tokens.Count && tokens[i + 1].TokenType == TokenType.SwitchAlternativeSeparator)
					{
						i++;
					}
				}
				continue;
			}

			switch (token.TokenType)
			{
				case TokenType.Text:
				case TokenType.Literal:
					if (token.Text.Length > 0)
					{
						items.Add(MakeText(token.Text));
					}
					break;

				case TokenType.Variable:
					items.Add(new EmitVariable(token.Text));
					break;

				case TokenType.Function:
					items.Add(ItemFromFunctionCall(token.Text) ?? new EmitVariable(token.Text));
					break;

				case TokenType.SwitchStart:
					{
						var switchStart = new EmitSwitchStart(string.Empty, string.Empty, SwitchType.None);
						items.Add(switchStart);
						sections.Push(switchStart);
					}
					break;

				case TokenType.SwitchAlternativeSeparator:
					if (sections.Count == 0)
					{
						items.Add(MakeText(token.Text.Length > 0 ? token.Text : CharacterOf(token.TokenType)));
					}
					else
					{
						sections.Peek().Alternatives++;
						items.Add(new EmitSwitchAlternative());
					}
					break;

				case TokenType.SwitchEnd:
					if (sections.Count == 0)
					{
						throw Unbalanced(TokenType.SwitchStart, TokenType.SwitchEnd);
					}
					sections.Pop();
					items.Add(new EmitSwitchEnd());
					break;

				case TokenType.CondStart:
					conditionals++;
					items.Add(new EmitConditionalExprStart());
					break;

				case TokenType.CondMid:
					if (conditionals == 0)
					{
						items.Add(MakeText(CharacterOf(TokenType.CondMid)));
					}
					else
					{
						items.Add(new EmitConditionalAlternate());
					}
					break;

				case TokenType.CondEnd:
					if (conditionals-- == 0)
					{
						throw Unbalanced(TokenType.CondStart, TokenType.CondEnd);
					}
					items.Add(new EmitConditionalExprEnd());
					break;
			}
		}

		if (sections.Count > 0)
		{
			throw Unbalanced(TokenType.SwitchStart, TokenType.SwitchEnd);
		}
		if (conditionals > 0)
		{
			throw Unbalanced(TokenType.CondStart, TokenType.CondEnd);
		}
		items.Add(new EmitEnd());
	}

	/// <summary>Text; escapes are removed (when the formatter removes them) only where valid.</summary>
	private EmitText MakeText(string text)
	{
		if (escapeCharacter == '\0' || text.IndexOf(kBackslash) == -1)
		{
			return new EmitText(text, text);
		}
		var sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == kBackslash && i + 1 < text.Length && (text[i + 1] == kBackslash || IsValidEscape(text[i + 1])))
			{
				i++;
			}
			sb.Append(text[i]);
		}
		return new EmitText(text, sb.ToString());
	}

	private string CharacterOf(TokenType tokenType)
	{
		foreach (KeyValuePair<char, TokenType> pair in tokenTypeByChar)
		{
			if (pair.Value == tokenType)
			{
				return pair.Key.ToString();
			}
		}
		return string.Empty;
	}

	private UnbalancedException Unbalanced(TokenType open, TokenType close)
	{
		return new UnbalancedException(CharacterOf(open) + CharacterOf(close));
	}

	#endregion
}
