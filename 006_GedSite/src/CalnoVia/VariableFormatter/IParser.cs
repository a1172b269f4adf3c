namespace CalnoVia.VariableFormatter;

/// <summary>
/// Turns a template into the emitters the formatter runs.
/// </summary>
public interface IParser
{
	List<IEmitter> ParseFormat(string template);
}
