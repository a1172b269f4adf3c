using System.Collections.Generic;

namespace CalnoVia.GEDCOM;

/// <summary>
/// The style classes that rich-text notes use (see <see cref="NoteTextConverter"/>); the
/// program writes each one as the CSS rule ".Name{Parameter:Value}".
/// </summary>
public class RtClasses
{
	private readonly Dictionary<string, RtClass> _byStyle = new Dictionary<string, RtClass>();

	public List<RtClass> Classes { get; } = new List<RtClass>();

	/// <summary>The class for a style, made the first time the style is met.</summary>
	public RtClass GetClass(string parameter, string value)
	{
		string key = parameter + ":" + value;
		if (!_byStyle.TryGetValue(key, out RtClass? rtClass))
		{
			rtClass = new RtClass("rt" + (Classes.Count + 1), parameter, value);
			_byStyle.Add(key, rtClass);
			Classes.Add(rtClass);
		}
		return rtClass;
	}
}
