namespace CalnoVia.VariableFormatter;

/// <summary>
/// One item of a parsed template. <see cref="Emit"/> writes its text into the context's
/// StringBuilder and tells whether it had a value.
/// </summary>
public interface IEmitter
{
	bool Emit(FormatterContext context);
}
