namespace CalnoVia.VariableFormatter;

/// <summary>
/// Chooses the item the formatter continues at (a template with several variants).
/// </summary>
public interface IJumpHandler
{
	int GetJumpIndex(FormatterContext context);
}
