using System.Text;

namespace CalnoVia.VariableFormatter;

public static class PunctuationExtensions
{
	/// <summary>
	/// Mends the seam where text appended from <paramref name="start"/> on meets the text before
	/// it: punctuation that starts the new text loses the spaces before it ("born , in" becomes
	/// "born, in"), and is dropped when the old text already ends with punctuation ("Jr.." becomes
	/// "Jr.").
	/// </summary>
	public static void AdjustSeamPunctuation(this StringBuilder sb, int start, IPunctuationHandler punctuationHandler)
	{
		if (start <= 0 || start >= sb.Length || !punctuationHandler.IsPunctuation(sb[start]))
		{
			return;
		}

		int end = start;
		while (end > 0 && sb[end - 1] == ' ')
		{
			end--;
		}
		if (end > 0 && punctuationHandler.IsPunctuation(sb[end - 1]))
		{
			sb.Remove(start, 1);
			if (start > end && start < sb.Length && sb[start] == ' ')
			{
				sb.Remove(start, 1);
			}
		}
		else
		{
			sb.Remove(end, start - end);
		}
	}
}
