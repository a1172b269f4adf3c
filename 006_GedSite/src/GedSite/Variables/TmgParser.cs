/*
 * Turns TMG-style templates into lists of IEmitter items by preparing the text, handing it to the
 * base Parser, and then reshaping tokens and items through the Adjust overrides. ParseFormat
 * rewrites a '||' split into a living-variation marker, turns line breaks into [NL] and pads '<'
 * with a space before parsing; ParseMemo only converts line breaks. Symbol tokens are renamed
 * through the static, case-insensitive variableMap, and AdjustUnmappedVariable handles the R,
 * ALINK, EMAIL, CIT and WEB prefixes and any unknown names. After parsing, conditionals are
 * rearranged around a P:2 test, a living/dead wrapper is built when the flag is set, and a stop
 * item or a fence is placed. hasDeadAndLiving is set at the start of each public parse call and is
 * what AdjustItems reads to decide on the wrapper.
 */
#nullable enable

using CalnoVia.ApplicationSpecific;
using CalnoVia.TMG;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using System;
using System.Collections.Generic;
using System.Text;

namespace GedSite.Variables
{
	internal sealed class TmgParser : Parser
	{
		/// <summary>
		/// Option delimiter handed to MapVariable in AdjustTokens.
		/// </summary>
		private const char kOptionDelimiter = '\0';
		/// <summary>
		/// Mapped output of the TMG :NP: code. RemoveNoPunctuationVariable turns the first such
		/// item into FENCE, and that suppresses the stop item.
		/// </summary>
		private const string kNoPunctuationVariable = "NOP:@NP";
		/// <summary>
		/// Marker that AddLivingVariable puts in place of '||'. The map sends it to itself, so it
		/// reaches the item list unchanged and FixDeadAndLiving can find it by VariableText.
		/// </summary>
		private const string kLivingVariationVariable = "@L";

		/// <summary>
		/// When true, AdjustTokens appends M:NOTE tokens with a "; " separator to templates that
		/// have no memo variable of their own.
		/// </summary>
		private readonly bool addNoteTokens;
		/// <summary>
		/// Cleared by both public parse methods. Only ParseFormat can set it, and AdjustItems reads
		/// it.
		/// </summary>
		private bool hasDeadAndLiving = false;
		/// <summary>
		/// Shared by all instances and by the static TryConvertVariable. It is built once, and its
		/// keys compare case-insensitively.
		/// </summary>
		private readonly static Dictionary<string, VariableMapInfo> variableMap = InitializeVariableMap();
		private readonly static Dictionary<string, string> optionMap = InitializeOptionMap();
		
		/// <summary>
		/// The constructor sets this to true. When it is false, AdjustItems never inserts a stop
		/// item.
		/// </summary>
		public bool AddStop { get; set; }


		/// <summary>
		/// Conditionals are enabled by default.
		/// </summary>
		public TmgParser(bool addNoteTokens)
			: this(addNoteTokens, allowConditionals: true)
		{ }

		public TmgParser(bool addNoteTokens, bool allowConditionals)
		{
			this.addNoteTokens = addNoteTokens;

			SetTmgTokenCharacters(allowConditionals);
			AddStop = true;
		}

		/// <summary>
		/// Replaces any existing token table. With allowConditionals false, '&lt;', '|' and '&gt;'
		/// get no token type; '[' and ']' always delimit variables, and backslash becomes the
		/// escape character.
		/// </summary>
		private void SetTmgTokenCharacters(bool allowConditionals)
		{
			tokenTypeByChar = new Dictionary<char, TokenType>();
			if (allowConditionals)
			{
				SetTokenCharacter('<', TokenType.CondStart);
				SetTokenCharacter('|', TokenType.CondMid);
				SetTokenCharacter('>', TokenType.CondEnd);
			}
			SetTokenCharacter('[', TokenType.VariableStart);
			SetTokenCharacter(']', TokenType.VariableEnd);
			escapeCharacter = '\\';

			SetSymbolCharacters();
		}

		/// <summary>
		/// Template text passes through PrinterCodesParser.AdjustTmgTemplate here.
		/// </summary>
		protected override string AdjustTemplate(string template)
		{
			return PrinterCodesParser.AdjustTmgTemplate(template);
		}

		public override List<IEmitter> ParseFormat(string template)
		{
			// The flag is cleared first so a template without a split carries nothing over from an
			// earlier call. The '||' rewrite has to come before tokenizing, because '|' is the
			// CondMid character and the pair would otherwise be read as two separators.
			hasDeadAndLiving = false;

			(bool hasPotential, string newTemplate) = AddLivingVariable(template);
			hasDeadAndLiving = hasPotential;
			template = newTemplate;

			template = ReplaceNewLines(template);

			// Runs even when the constructor disabled conditionals, so a '<' still gets a space in
			// front of it in that case.
			template = AddConditionalSpaces(template);

			items = base.ParseFormat(template);

			return items;

		}

		/// <summary>
		/// Memo text skips the living-variation split and the '&lt;' padding. With the flag
		/// cleared, AdjustItems builds no living/dead wrapper, but the stop-item rules still apply.
		/// </summary>
		public List<IEmitter> ParseMemo(string template)
		{
			hasDeadAndLiving = false;

			template = ReplaceNewLines(template);

			items = base.ParseFormat(template);

			return items;
		}

		/// <summary>
		/// Only text that contains a carriage return is touched, and then only whole
		/// Environment.NewLine sequences become the [NL] variable; for example, on Windows "a\r\nb"
		/// becomes "a[NL]b".
		/// </summary>
		private static string ReplaceNewLines(string template)
		{
			if (template.IndexOf('\r') != -1)
			{
				template = template.Replace(Environment.NewLine, "[NL]");
			}
			return template;
		}

		/// <summary>
		/// Puts one space in front of each unescaped '&lt;' unless the character before it is a
		/// space or a double quote. lastch starts as a space, so a '&lt;' at the very start gets
		/// none. Example: "[D]&lt;x&gt;" becomes "[D] &lt;x&gt;", while "a &lt;x&gt;" and
		/// "\"&lt;x&gt;" stay as they are.
		/// </summary>
		private static string AddConditionalSpaces(string template)
		{
			if (string.IsNullOrEmpty(template))
			{
				return template;
			}

			StringBuilder sb = new StringBuilder((template.Length + 8).RoundUpToMultiple(128));
			char lastch = ' ';
			int spaces = 0;
			for (int index = 0; index < template.Length; index++)
			{
				char ch = template[index];
				switch (ch)
				{
					case '<':
						switch (lastch)
						{
							case ' ':
							case '"':
								break;
							default:
								sb.Append(' ');
								spaces++;
								break;
						}
						sb.Append(ch);
						break;
					// A backslash and the character after it are copied together and the pair is
					// skipped, so an escaped '<' gets no space. lastch is then the backslash, so a
					// '<' right after the pair is padded. A lone backslash at the end is copied by
					// itself.
					case '\\':
						sb.Append(ch);
						if (index < template.Length - 1)
						{
							index++;
							sb.Append(template[index]);
						}
						break;
					default:
						sb.Append(ch);
						break;
				}
				lastch = ch;
			}

			// When nothing was inserted, the original string is returned and the builder's copy is
			// dropped.
			if (spaces == 0)
			{
				return template;
			}

			return sb.ToString();
		}

		private static (bool hasDeadAndLiving, string template) AddLivingVariable(string template)
		{
			if (template.IndexOf("||") != -1)
			{
				var (part1, part2, count) = template.SplitAt("||");
				if (part2.Trim().Length > 0)
				{
					return (true, $"{part1}[{kLivingVariationVariable}]{part2}");
				}
			}
			return (false, template);
		}

		private static List<IEmitter> FixDeadAndLiving(List<IEmitter> items)
		{
			List<IEmitter> newItems = new(items.Count + 3);
			// AdjustItems calls this only when AddLivingVariable inserted the marker.
			int splitPoint = items.FindIndex(item => item is EmitVariable { VariableText: kLivingVariationVariable });
			newItems.Add(new EmitConditionalExprStart());
			newItems.Add(new EmitVariable("S:LIVING:F"));
			newItems.AddRange(items.GetRange(0, splitPoint));
			newItems.Add(new EmitConditionalAlternate());
			newItems.AddRange(items.GetRange(splitPoint + 1, items.Count - splitPoint - 2));
			newItems.Add(new EmitConditionalExprEnd());
			newItems.Add(new EmitEnd());
			return newItems;
		}

		/// <summary>
		/// Renames every symbol token through the variable map except tokens beginning with PERSON;
		/// for example, DD becomes D and LCI becomes L:City:NP:MUP.
		/// </summary>
		protected override void AdjustTokens()
		{
			for (int i = 0; i < tokens.Count; i++)
			{
				Token token = tokens[i];
				if (token.TokenType == TokenType.Symbol && !token.Text.StartsWithIgnoreCase("PERSON"))
				{
					token.Text = MapVariable(variableMap, optionMap, kOptionDelimiter, token.Text);
				}
			}

			// The memo check runs after renaming, so it sees mapped names. M and M0 become M:NOTE
			// and M:@NULL and both count as memo tokens, whereas WM does not.
			if (addNoteTokens && !HasMemoTokens())
			{
				this.AddNoteTokens(tokens, "; ", "M:NOTE");
			}
		}

		/// <summary>
		/// Matches symbol text that is exactly M or starts with M:, ignoring case.
		/// </summary>
		private bool HasMemoTokens()
		{
			for (int i = 0; i < tokens.Count; i++)
			{
				Token token = tokens[i];
				if (token.TokenType == TokenType.Symbol)
				{
					if (token.Text.EqualsIgnoreCase("M") || token.Text.StartsWithIgnoreCase("M:"))
					{
						return true;
					}       
				}
			}
			return false;
		}

		/// <summary>
		/// Handles names missing from the map by splitting them at ':' into a prefix and a number.
		/// R-family prefixes become R:{number} plus modifiers: RF:3 gives R:3:N:FIRST and RPAR:2
		/// gives R:2:PARENTS:CHILD-OF. ALINK, EMAIL, CIT and WEB keep their own prefix, so email:1
		/// gives EMAIL:1. The prefix is upper-cased first, so case does not matter.
		/// </summary>
		protected override VariableMapInfo? AdjustUnmappedVariable(string text, string inputName, string? inputOptions)
		{
			string outputModifiers = string.Empty;
			(string prefix, string number, int count) = text.SplitAt(':');
			string r = prefix.ToUpper();
			string subPart = "R";
			switch (r)
			{
				case "RM":
					outputModifiers = ":PO";
					subPart = "R";
					break;
				case "RP":
					outputModifiers = ":PS";
					subPart = "R";
					break;
				case "RS":
					outputModifiers = ":PP";
					subPart = "R";
					break;
				case "RA":
				case "RE":
					outputModifiers = ":A";
					subPart = "R";
					break;
				case "R+":
					outputModifiers = ":N:NP";
					subPart = "R";
					break;
				case "RG":
					outputModifiers = ":N:GIVEN";
					subPart = "R";
					break;
				case "RF":
					outputModifiers = ":N:FIRST";
					subPart = "R";
					break;
				case "RL":
					outputModifiers = ":N:SURNAME";
					subPart = "R";
					break;
				case "RPAR":
					outputModifiers = ":PARENTS:CHILD-OF";
					subPart = "R";
					break;
				case "RPARX":
					outputModifiers = ":PARENTS";
					subPart = "R";
					break;
				case "R":
					subPart = "R";
					break;
				case "ALINK":
				case "EMAIL":
				case "CIT":
				case "WEB":
					subPart = r;
					break;
				default:
					// Any other unknown name is emitted as literal text with its brackets escaped;
					// for example, XYZ becomes LIT:\[XYZ\].
					return new VariableMapInfo(inputName, $"LIT:\\[{text}\\]");
			}
			return new VariableMapInfo(inputName, $"{subPart}:{number}{outputModifiers}");
		}

		/// <summary>
		/// Swapping runs before FixDeadAndLiving, which adds its own conditional and alternate; in
		/// the other order, that wrapper would also be swapped and given a P:2 test. A :NP: code in
		/// the template replaces the stop item with a fence.
		/// </summary>
		protected override void AdjustItems()
		{
			SwapConditionalAlternates();

			if (hasDeadAndLiving)
			{
				items = FixDeadAndLiving(items);
			}

			if (!RemoveNoPunctuationVariable() && AddStop)
			{
				AddStopItem();
			}
		}

		/// <summary>
		/// Applies SwapConditionalAlternate to every conditional start, inner ones included.
		/// </summary>
		private void SwapConditionalAlternates()
		{
			// going from the end to the beginning to avoid invalidating positions
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (items[i] is EmitConditionalExprStart)
				{
					SwapConditionalAlternate(i);
				}
			}
		}

		/// <summary>
		/// Turns Start, A..., Alt, B..., End into Start, P:2, B..., Alt, A..., End, so &lt;x|y&gt;
		/// becomes a conditional on P:2 with y first and x after the alternate. A conditional with
		/// no alternate, or no end after its alternate, is left untouched and gets no P:2.
		/// </summary>
		private void SwapConditionalAlternate(int conditionalStart)
		{
			// find the alternate position
			int alternate = FindItemInConditional(conditionalStart + 1
				, item => item is EmitConditionalAlternate);
			if (alternate == -1)
			{
				return;
			}

			int conditionalEnd = FindItem(alternate + 1
				, item => item is EmitConditionalExprEnd);
			if (conditionalEnd == -1)
			{
				return;
			}

			// rearrange the items
			int pos1Len = alternate - conditionalStart - 1;
			int pos2Len = conditionalEnd - alternate - 1;

			// Holds the new order B, alternate, A. Its length, pos2Len + 1 + pos1Len, equals the
			// span strictly between the start and the end.
			var alternateRange = items.GetRange(alternate + 1, pos2Len);
			alternateRange.Add(items[alternate]);
			alternateRange.AddRange(items.GetRange(conditionalStart + 1, pos1Len)); // add alternate part 1

			// insert "P:2" as the condition
			items.Insert(conditionalStart + 1, new EmitVariable("P:2"));

			// After the insert, the old A, Alt and B items sit from conditionalStart + 2 up to
			// just before the end. Overwriting exactly alternateRange.Count items there leaves the
			// end item and everything after it in place.
			int index = conditionalStart + 2;
			for (int i = 0; i < alternateRange.Count; i++)
			{
				items[index++] = alternateRange[i];
			}
		}

		private bool RemoveNoPunctuationVariable()
		{
			int pos = FindItem(0, (IEmitter item) => item is EmitVariable evar && evar.VariableText.EqualsIgnoreCase(kNoPunctuationVariable));
			if (pos != -1)
			{
				items[pos] = new EmitVariable("FENCE");
				return true;
			}
			return false;
		}

		/// <summary>
		/// A stop variable anywhere in the list, in any case, counts as already present. The new
		/// one goes just before the final item, so that item stays last; in a list ending with
		/// EmitEnd, the stop lands in front of it.
		/// </summary>
		private void AddStopItem()
		{
			// don't duplicate "STOP"
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (items[i] is EmitVariable evar)
				{
					if (evar.VariableText.EqualsIgnoreCase("stop"))
					{
						return;
					}
				}
			}
			items.Insert(items.Count - 1, new EmitVariable("stop"));
		}

		/// <summary>
		/// Looks up one TMG variable name after trimming, ignoring case, so " DD " gives D. On a
		/// miss, gsVariable is the untrimmed input and the result is false. Names that are not in
		/// the map do not go through AdjustUnmappedVariable here.
		/// </summary>
		public static bool TryConvertVariable(string tmgVariable, out string gsVariable)
		{
			if (variableMap.TryGetValue(tmgVariable.Trim(), out VariableMapInfo? mapinfo))
			{
				gsVariable = mapinfo.OutputText;
				return true;
			}
			gsVariable = tmgVariable;
			return false;
		}

		/// <summary>
		/// Keys are TMG names and values are this program's variable text. Lookups ignore case, so
		/// "bold:" and "BOLD:" are the same key.
		/// </summary>
		private static Dictionary<string, VariableMapInfo> InitializeVariableMap()
		{
			Dictionary<string, VariableMapInfo> map = new(StringComparer.OrdinalIgnoreCase);

			AddVariableMapInfo(map, new VariableMapInfo("alink", "alink"));
			AddVariableMapInfo(map, new VariableMapInfo("stop", "stop"));
			// The living marker maps to itself and :NP: maps to NOP:@NP; AdjustItems later
			// searches the items for both.
			AddVariableMapInfo(map, new VariableMapInfo(kLivingVariationVariable, kLivingVariationVariable));
			AddVariableMapInfo(map, new VariableMapInfo(":NP:", kNoPunctuationVariable));

			AddVariableMapInfo(map, new VariableMapInfo("+", "CONTINUATION"));
			AddVariableMapInfo(map, new VariableMapInfo("HIDB", "HIDB"));
			AddVariableMapInfo(map, new VariableMapInfo("HIDE", "HIDE"));

			AddVariableMapInfo(map, new VariableMapInfo("D", "D"));
			AddVariableMapInfo(map, new VariableMapInfo("DD", "D"));
			AddVariableMapInfo(map, new VariableMapInfo("Y", "Y:NM"));

			AddVariableMapInfo(map, new VariableMapInfo("N", "N"));

			// Locations
			AddVariableMapInfo(map, new VariableMapInfo("L", "L"));
			AddVariableMapInfo(map, new VariableMapInfo("LA", "L:Addressee:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LD", "L:Detail:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LCI", "L:City:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LCN", "L:County:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LS", "L:State:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LCR", "L:Country:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LZ", "L:Postal:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LP", "L:Phone:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LL", "L:LatLong:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LT", "L:Temple:NP:MUP"));

			// L1 to L10 are aliases of LA, LD, LCI, LCN, LS, LCR, LZ, LP, LL and LT, in that
			// order.
			AddVariableMapInfo(map, new VariableMapInfo("L1", "L:Addressee:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("L2", "L:Detail:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("L3", "L:City:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("L4", "L:County:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("L5", "L:State:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("L6", "L:Country:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("L7", "L:Postal:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("L8", "L:Phone:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("L9", "L:LatLong:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("L10", "L:Temple:NP:MUP"));

			// Spelled-out names map to the same outputs as the short codes. DETAIL1-9 and LD1-9
			// both reach the separate Detail1-9 fields.
			AddVariableMapInfo(map, new VariableMapInfo("ADDRESSEE", "L:Addressee:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("DETAIL", "L:Detail:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("DETAIL1", "L:Detail1:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("DETAIL2", "L:Detail2:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("DETAIL3", "L:Detail3:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("DETAIL4", "L:Detail4:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("DETAIL5", "L:Detail5:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("DETAIL6", "L:Detail6:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("DETAIL7", "L:Detail7:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("DETAIL8", "L:Detail8:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("DETAIL9", "L:Detail9:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LD1", "L:Detail1:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LD2", "L:Detail2:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LD3", "L:Detail3:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LD4", "L:Detail4:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LD5", "L:Detail5:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LD6", "L:Detail6:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LD7", "L:Detail7:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LD8", "L:Detail8:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LD9", "L:Detail9:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("CITY", "L:City:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("COUNTY", "L:County:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("STATE", "L:State:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("COUNTRY", "L:Country:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("ZIP", "L:Postal:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("PHONE", "L:Phone:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("LATLONG", "L:LatLong:NP:MUP"));
			AddVariableMapInfo(map, new VariableMapInfo("TEMPLE", "L:Temple:NP:MUP"));

			// Notes
			AddVariableMapInfo(map, new VariableMapInfo("M", "M:NOTE"));
			// M0 maps to M:@NULL, which still counts as a memo token in HasMemoTokens and so
			// blocks the automatic M:NOTE tokens.
			AddVariableMapInfo(map, new VariableMapInfo("M0", "M:@NULL"));
			AddVariableMapInfo(map, new VariableMapInfo("M1", "M:NOTE1"));
			AddVariableMapInfo(map, new VariableMapInfo("M2", "M:NOTE2"));
			AddVariableMapInfo(map, new VariableMapInfo("M3", "M:NOTE3"));
			AddVariableMapInfo(map, new VariableMapInfo("M4", "M:NOTE4"));
			AddVariableMapInfo(map, new VariableMapInfo("M5", "M:NOTE5"));
			AddVariableMapInfo(map, new VariableMapInfo("M6", "M:NOTE6"));
			AddVariableMapInfo(map, new VariableMapInfo("M7", "M:NOTE7"));
			AddVariableMapInfo(map, new VariableMapInfo("M8", "M:NOTE8"));
			AddVariableMapInfo(map, new VariableMapInfo("M9", "M:NOTE9"));
			AddVariableMapInfo(map, new VariableMapInfo("WM", "WM"));
			AddVariableMapInfo(map, new VariableMapInfo("WM1", "WM:NOTE1"));
			AddVariableMapInfo(map, new VariableMapInfo("WM2", "WM:NOTE2"));
			AddVariableMapInfo(map, new VariableMapInfo("WM3", "WM:NOTE3"));
			AddVariableMapInfo(map, new VariableMapInfo("WM4", "WM:NOTE4"));
			AddVariableMapInfo(map, new VariableMapInfo("WM5", "WM:NOTE5"));
			AddVariableMapInfo(map, new VariableMapInfo("WM6", "WM:NOTE6"));
			AddVariableMapInfo(map, new VariableMapInfo("WM7", "WM:NOTE7"));
			AddVariableMapInfo(map, new VariableMapInfo("WM8", "WM:NOTE8"));
			AddVariableMapInfo(map, new VariableMapInfo("WM9", "WM:NOTE9"));

			AddVariableMapInfo(map, new VariableMapInfo(":CR:", "NL"));
			// :TAB: becomes five HTML non-breaking-space entities.
			AddVariableMapInfo(map, new VariableMapInfo(":TAB:", "LIT:&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;"));

			// Opening codes end with ':' and closing codes begin with it; each pair maps to a
			// start output and a stop output.
			AddVariableMapInfo(map, new VariableMapInfo("BOLD:", "BOLD"));
			AddVariableMapInfo(map, new VariableMapInfo(":BOLD", "/BOLD"));
			AddVariableMapInfo(map, new VariableMapInfo("CENTER:", "CENTER"));
			AddVariableMapInfo(map, new VariableMapInfo(":CENTER", "/CENTER"));
			AddVariableMapInfo(map, new VariableMapInfo("FCAP:", "TCASE"));
			AddVariableMapInfo(map, new VariableMapInfo(":FCAP", "TPOP"));
			AddVariableMapInfo(map, new VariableMapInfo("ITAL:", "ITAL"));
			AddVariableMapInfo(map, new VariableMapInfo(":ITAL", "/ITAL"));
			AddVariableMapInfo(map, new VariableMapInfo("LIND:", "INDENT"));
			AddVariableMapInfo(map, new VariableMapInfo(":LIND", "/INDENT"));
			AddVariableMapInfo(map, new VariableMapInfo("SUP:", "SUP"));
			AddVariableMapInfo(map, new VariableMapInfo(":SUP", "/SUP"));
			AddVariableMapInfo(map, new VariableMapInfo("SUB:", "SUB"));
			AddVariableMapInfo(map, new VariableMapInfo(":SUB", "/SUB"));
			AddVariableMapInfo(map, new VariableMapInfo("UND:", "UND"));
			AddVariableMapInfo(map, new VariableMapInfo(":UND", "/UND"));
			// Small caps is written as a raw HTML span opening and closing literal.
			AddVariableMapInfo(map, new VariableMapInfo("SCAP:", "LIT:<span class=\"gs-sc\">"));
			AddVariableMapInfo(map, new VariableMapInfo(":SCAP", "LIT:</span>"));

			// ignored TMG codes
			string[] tmgCodes = { "CAP:", ":CAP", "FONTT:", ":FONTT", "FONTS:", ":FONTS", "FONTG:", ":FONTG", "FONTD:", ":FONTD", "FONTL:", ":FONTL", "FONTM:", ":FONTM", "FONTE:", ":FONTE", "FONTB:", ":FONTB", "FONTI:", ":FONTI", "FONTP:", ":FONTP" };
			foreach (string tmgCode in tmgCodes)
			{
				AddVariableMapInfo(map, new VariableMapInfo(tmgCode, "NOP:"));
			}

			// Each code yields an opening key such as INDEX: mapped to NOP:@SkipB and a closing
			// key such as :INDEX mapped to NOP:@SkipE. CIT: and :CIT are separate keys from the
			// plain CIT added below.
			string[] skipCodes = { "INDEX", "SIZE", "COLOR", "CIT", "HID" };
			foreach (string skipcode in skipCodes)
			{
				AddVariableMapInfo(map, new VariableMapInfo(skipcode + ":", "NOP:@SkipB"));
				AddVariableMapInfo(map, new VariableMapInfo(":" + skipcode, $"NOP:@SkipE"));
			}

			AddVariableMapInfo(map, new VariableMapInfo("CIT", "CIT"));
			AddVariableMapInfo(map, new VariableMapInfo("EMAIL", "EMAIL"));
			AddVariableMapInfo(map, new VariableMapInfo("WEB", "WEB"));
			AddVariableMapInfo(map, new VariableMapInfo("NL", "NL"));
			AddVariableMapInfo(map, new VariableMapInfo("HTML:", "NL:ON"));
			AddVariableMapInfo(map, new VariableMapInfo(":HTML", "NL:OFF"));
			// These keys include the brackets. [SS:] and [:SS] get the two markers in the opposite
			// order from the -HID forms.
			AddVariableMapInfo(map, new VariableMapInfo("[SS:]", "NOP:@SkipE"));
			AddVariableMapInfo(map, new VariableMapInfo("[:SS]", "NOP:@SkipB"));
			AddVariableMapInfo(map, new VariableMapInfo("[SS-HID:]", "NOP:@SkipB"));
			AddVariableMapInfo(map, new VariableMapInfo("[:SS-HID]", "NOP:@SkipE"));

			// The application code is read and upper-cased once, when the static map is built, so
			// these four keys are fixed from then on.
			string appCode = ApplicationInformation.ApplicationCode.ToUpper();
			AddVariableMapInfo(map, new VariableMapInfo($"[{appCode}:]", "NOP:@SkipE"));
			AddVariableMapInfo(map, new VariableMapInfo($"[:{appCode}]", "NOP:@SkipB"));
			AddVariableMapInfo(map, new VariableMapInfo($"[{appCode}-HID:]", "NOP:@SkipB"));
			AddVariableMapInfo(map, new VariableMapInfo($"[:{appCode}-HID]", "NOP:@SkipE"));

			// The person-variable entries pass optionalPColon: true; SS-DECADE and SS-L-LINKS
			// below do not.
			AddVariableMapInfo(map, new VariableMapInfo("S", "S", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("S+", "S:N:NP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SS", "S:N:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SG", "S:N:GIVEN", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SF", "S:N:FIRST", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SL", "S:N:SURNAME", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SGS", "S:N:GIVEN:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SFS", "S:N:FIRST:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SLS", "S:N:SURNAME:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SA", "S:A:CP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SE", "S:A:CP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SP", "S:PS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SPP", "S:PP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SM", "S:PO", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SFATH", "S:FATHER", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SMOTH", "S:MOTHER", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SPAR", "S:PARENTS:CHILD-OF", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("LSP", "S:LSP", optionalPColon: true));

			// TMG P variables map to C, the PO forms map to CO, and P1 and P2 keep their names.
			AddVariableMapInfo(map, new VariableMapInfo("P", "C", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P+", "C:N:NP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PG", "C:N:GIVEN", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PF", "C:N:FIRST", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PL", "C:N:SURNAME", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PS", "C:N:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PGS", "C:N:GIVEN:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PFS", "C:N:FIRST:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PLS", "C:N:SURNAME:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PP", "C:PP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("OBJ", "C:PO", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("FATH", "C:FATHER", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("MOTH", "C:MOTHER", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PAR", "C:PARENTS:CHILD-OF", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PARX", "C:PARENTS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("A", "C:A:CP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("AE", "C:A:CP", optionalPColon: true));

			AddVariableMapInfo(map, new VariableMapInfo("PO", "CO", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PO+", "CO:N:NP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("POG", "CO:N:GIVEN", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("POF", "CO:N:FIRST", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("POL", "CO:N:SURNAME", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("POS", "CO:N:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("POGS", "CO:N:GIVEN:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("POFS", "CO:N:FIRST:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("POLS", "CO:N:SURNAME:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("FATHO", "CO:FATHER", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("MOTHO", "CO:MOTHER", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PARO", "CO:PARENTS:CHILD-OF", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PARXO", "CO:PARENTS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("AO", "CO:A:CP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("AOE", "CO:A:CP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("LSPO", "CO:LSP", optionalPColon: true));

			AddVariableMapInfo(map, new VariableMapInfo("P1", "P1", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P1+", "P1:N:NP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P1G", "P1:N:GIVEN", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P1F", "P1:N:FIRST", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P1L", "P1:N:SURNAME", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P1S", "P1:N:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P1GS", "P1:N:GIVEN:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P1FS", "P1:N:FIRST:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P1LS", "P1:N:SURNAME:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PAR1", "P1:PARENTS:CHILD-OF", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PARX1", "P1:PARENTS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("A1", "P1:A:CP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("A1E", "P1:A:CP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("LSP1", "P1:LSP", optionalPColon: true));

			AddVariableMapInfo(map, new VariableMapInfo("P2", "P2", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P2+", "P2:N:NP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P2G", "P2:N:GIVEN", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P2F", "P2:N:FIRST", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P2L", "P2:N:SURNAME", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P2S", "P2:N:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P2GS", "P2:N:GIVEN:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P2FS", "P2:N:FIRST:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("P2LS", "P2:N:SURNAME:POSS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PAR2", "P2:PARENTS:CHILD-OF", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("PARX2", "P2:PARENTS", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("A2", "P2:A:CP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("A2E", "P2:A:CP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("LSP2", "P2:LSP", optionalPColon: true));

			// W and W+ are aliases of S and S+.
			AddVariableMapInfo(map, new VariableMapInfo("W", "S", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("W+", "S:N:NP", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("WO", "WO", optionalPColon: true));

			AddVariableMapInfo(map, new VariableMapInfo("SS-PEOPLE", "A", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SS-OTHERPEOPLE", "AO", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SS-ROLENAME", "S:RL", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SS-TAGLABEL", "TL", optionalPColon: true));
			AddVariableMapInfo(map, new VariableMapInfo("SS-DECADE", "D:X"));
			AddVariableMapInfo(map, new VariableMapInfo("SS-L-LINKS", "L:LINKS"));

			// AdjustTokens skips tokens beginning with PERSON, so this entry is reached only
			// through TryConvertVariable.
			AddVariableMapInfo(map, new VariableMapInfo("PERSON", "PERSON"));

			return map;
		}

		/// <summary>
		/// Returns an empty case-insensitive map, so MapVariable gets no option entries from this
		/// class.
		/// </summary>
		private static Dictionary<string, string> InitializeOptionMap()
		{
			Dictionary<string, string> map = new(StringComparer.OrdinalIgnoreCase);
			return map;
		}
	}
}
