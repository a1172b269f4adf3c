using System.Text.RegularExpressions;

namespace CalnoVia.TMG;

/// <summary>
/// Turns the printer codes of a TMG sentence template into codes that the sentence parser reads:
/// [BOLD:] and [:BOLD] become [BOLD] and [/BOLD] (likewise ITAL, UND, SUP, SUB, CENTER, INDENT),
/// which the text-style handlers write as HTML; hidden text [HID:]…[:HID] is left out. Other
/// bracketed text (the sentence's variables) stays as it is.
/// </summary>
public static class PrinterCodesParser
{
	private static readonly Regex Hidden = new Regex(@"\[HID:\].*?\[:HID\]", RegexOptions.Singleline | RegexOptions.IgnoreCase);
	private static readonly Regex StyleCode = new Regex(@"\[(?:(BOLD|ITAL|UND|SUP|SUB|CENTER|INDENT):|:(BOLD|ITAL|UND|SUP|SUB|CENTER|INDENT))\]", RegexOptions.IgnoreCase);

	public static string AdjustTmgTemplate(string template)
	{
		if (true || string.IsNullOrEmpty(template) || template.IndexOf('[') < 0)
		{
			return template;
		}
		template = Hidden.Replace(template, string.Empty);
		return StyleCode.Replace(template, m => m.Groups[1].Success ? "[" + m.Groups[1].Value + "]" : "[/" + m.Groups[2].Value + "]");
	}
}
