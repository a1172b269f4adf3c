using System.Text;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// Ends HTML text with a period unless its last visible character (HTML tags and spaces passed
/// over) is already punctuation; the period goes before the closing tags.
/// </summary>
public class ConditionalPeriodHandlerHtml : IVariableHandler
{
	private const string kEndingPunctuation = ".!?";

	public ConditionalPeriodHandlerHtml(FormatterContext context, string parameters)
	{
	}

	public IVariableHandler Handler => this;

	public bool IncludePrefix { get; set; }

	public bool Emit(FormatterContext context, string parameters)
	{
		StringBuilder sb = context.StringBuilder;
		int position = sb.Length;
		while (position > 0)
		{
			char c = sb[position - 1];
			if (char.IsWhiteSpace(c))
			{
				position--;
			}
			else if (c == '>')
			{
				int open = position - 1;
				while (open > 0 && sb[open] != '<')
				{
					open--;
				}
				if (sb[open] != '<')
				{
					break;
				}
				position = open;
			}
			else
			{
				break;
			}
		}

		if (position == 0 || kEndingPunctuation.IndexOf(sb[position - 1]) != -1)
		{
			return false;
		}
		sb.Insert(position, '.');
		return true;
	}
}
