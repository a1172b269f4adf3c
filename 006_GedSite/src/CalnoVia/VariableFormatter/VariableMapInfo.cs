namespace CalnoVia.VariableFormatter;

/// <summary>
/// How a dialect's variable name maps onto a variable code: <see cref="OptionMapVariable"/> is
/// the name the dialect's options are looked up under ("name:option").
/// </summary>
public class VariableMapInfo
{
	public VariableMapInfo(string inputVariable, string outputText)
		: this(inputVariable, inputVariable, outputText, null, false)
	{
	}

	/// <param name="optionalPColon">A person variable (it may be written with a "P:" before it).</param>
	public VariableMapInfo(string inputVariable, string outputText, bool optionalPColon)
		: this(inputVariable, inputVariable, outputText, null, optionalPColon)
	{
	}

	public VariableMapInfo(string inputVariable, string optionMapVariable, string outputText, bool isPersonVariable)
		: this(inputVariable, optionMapVariable, outputText, null, isPersonVariable)
	{
	}

	public VariableMapInfo(string inputVariable, string optionMapVariable, string outputText, string? inputOptions, bool isPersonVariable)
	{
		InputVariable = inputVariable;
		OptionMapVariable = optionMapVariable;
		OutputText = outputText;
		InputOptions = inputOptions;
		IsPersonVariable = isPersonVariable;
	}

	public string InputVariable { get; }

	public string OptionMapVariable { get; }

	public string OutputText { get; }

	/// <summary>Options that go with the variable whatever the template says.</summary>
	public string? InputOptions { get; set; }

	public bool IsPersonVariable { get; }
}
