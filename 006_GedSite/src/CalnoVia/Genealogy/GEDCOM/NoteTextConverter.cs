using System.Text.RegularExpressions;

namespace CalnoVia.GEDCOM;

/// <summary>
/// Converts the text of notes. Rich-text notes (wrapped in &lt;text&gt;...&lt;/text&gt;) keep
/// their b/i/u markup; &lt;font color=...&gt; and &lt;font size=...&gt; become spans with a class
/// from <see cref="RtClasses"/>. Plain notes are returned as they are.
/// </summary>
public class NoteTextConverter
{
	private static readonly Regex s_richText = new Regex(@"^\s*<text>(?<body>.*)</text>\s*$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
	private static readonly Regex s_font = new Regex(@"<font\s+(?<param>color|size)\s*=\s*""?(?<value>[^"">\s]+)""?\s*>|</font>", RegexOptions.IgnoreCase);

	public RtClasses RtClasses { get; } = new RtClasses();

	public string Convert(string text)
	{
		Match match = s_richText.Match(text);
		if (!match.Success)
		{
			return text;
		}
		return s_font.Replace(match.Groups["body"].Value, m =>
		{
			if (!m.Groups["param"].Success)
			{
				return "</span>";
			}
			string parameter = m.Groups["param"].Value.ToLowerInvariant() == "size" ? "font-size" : "color";
			return "<span class=\"" + RtClasses.GetClass(parameter, m.Groups["value"].Value).Name + "\">";
		});
	}
}
