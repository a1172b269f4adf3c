namespace CalnoVia.VariableFormatter;

/// <summary>
/// Chooses which alternative of a switch is output.
/// </summary>
public interface ISwitchHandler
{
	/// <summary>The index of the alternative (from 0), or -1 for none.</summary>
	int ChooseAlternative(FormatterContext context);
}
