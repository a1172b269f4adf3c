using System.Text.RegularExpressions;
using CalnoVia.VariableFormatter;

namespace CalnoVia.TMG;

/// <summary>
/// TMG's printer codes: [BOLD:]…[:BOLD], [ITAL:]…[:ITAL], [UND:]…[:UND], [SUP:]…[:SUP],
/// [SUB:]…[:SUB] become the HTML tags; hidden text [HID:]…[:HID] is left out; [CAP:]…[:CAP] is
/// written in capitals; other codes are removed.
/// </summary>
public class PrinterCodes : IPrinterCodes
{
	private static readonly Regex Hidden = new Regex(@"\[HID:\].*?\[:HID\]", RegexOptions.Singleline | RegexOptions.IgnoreCase);
	private static readonly Regex Capitals = new Regex(@"\[CAP:\](.*?)\[:CAP\]", RegexOptions.Singleline | RegexOptions.IgnoreCase);
	private static readonly Regex Code = new Regex(@"\[(:?)(BOLD|ITAL|UND|SUP|SUB|[A-Z]{2,6})(:?)\]");
	private static readonly Dictionary<string, string> Tags = new Dictionary<string, string>
	{
		["BOLD"] = "b", ["ITAL"] = "i", ["UND"] = "u", ["SUP"] = "sup", ["SUB"] = "sub",
	};

	/// <param name="punctuationHandler">The punctuation rules of the sentence language.</param>
	public PrinterCodes(IPunctuationHandler punctuationHandler)
	{
		PunctuationHandler = punctuationHandler;
	}

	public IPunctuationHandler PunctuationHandler { get; }

	public string Replace(string text)
	{
		if (text.IndexOf('[') < 0)
		{
			return text;
		}
		text = Hidden.Replace(text, string.Empty);
		text = Capitals.Replace(text, m => m.Groups[1].Value.ToUpperInvariant());
		return Code.Replace(text, m =>
		{
			bool opening = m.Groups[3].Value == ":" && m.Groups[1].Value.Length == 0;
			bool closing = m.Groups[1].Value == ":" && m.Groups[3].Value.Length == 0;
			if (!opening && !closing)
			{
				return m.Value;
			}
			return Tags.TryGetValue(m.Groups[2].Value, out string tag) ? (opening ? "<" + tag + ">" : "</" + tag + ">") : string.Empty;
		});
	}
}
