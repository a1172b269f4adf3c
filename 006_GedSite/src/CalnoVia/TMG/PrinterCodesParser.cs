using System.Text.RegularExpressions;

namespace CalnoVia.TMG;

/// <summary>
/// Prepares the printer codes of a TMG sentence template for the sentence parser. The parser's
/// variable map turns the style codes ([BOLD:]…[:BOLD], [ITAL:], [:CR:]…) into its own codes; what
/// it cannot skip, hidden text [HID:]…[:HID], is taken out here, as TMG leaves it out of its output.
/// </summary>
public static class PrinterCodesParser
{
	private static readonly Regex Hidden = new Regex(@"\[HID:\].*?\[:HID\]", RegexOptions.Singleline | RegexOptions.IgnoreCase);

	public static string AdjustTmgTemplate(string template)
	{
		if (string.IsNullOrEmpty(template) || template.IndexOf('[') < 0)
		{
			return template;
		}
		return Hidden.Replace(template, string.Empty);
	}
}
