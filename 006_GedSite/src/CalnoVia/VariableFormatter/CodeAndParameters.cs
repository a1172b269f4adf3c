using CalnoVia.Text;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// Splits variable text such as "T:D:NP" into its code ("T") and the parameters after the first
/// delimiter ("D:NP"). A delimiter escaped with a backslash does not split.
/// </summary>
public class CodeAndParameters
{
	public CodeAndParameters(string parameters)
	{
		Reset(parameters);
	}

	public string Code { get; set; } = string.Empty;

	public string Parameters { get; private set; } = string.Empty;

	/// <summary>The character between the code and the parameters (':' unless set).</summary>
	public char Delimiter { get; set; } = ':';

	/// <summary>Splits new text, e.g. the parameters left after the current code.</summary>
	public void Reset(string parameters)
	{
		parameters ??= string.Empty;
		int index = parameters.IndexOfNonEscaped(Delimiter, 0);
		if (index == -1)
		{
			Code = parameters;
			Parameters = string.Empty;
		}
		else
		{
			Code = parameters.Substring(0, index);
			Parameters = parameters.Substring(index + 1);
		}
	}

	public override string ToString() => Parameters.Length == 0 ? Code : Code + Delimiter + Parameters;
}
