using CalnoVia.Text;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// The transforms pushed while a template is formatted (e.g. title case); handlers apply them
/// to the text they write, the one pushed last first.
/// </summary>
public class TextTransforms : Stack<ITextTransform>
{
	public string Apply(string text)
	{
		foreach (ITextTransform transform in this)
		{
			text = transform.Apply(text);
		}
		return text;
	}
}
