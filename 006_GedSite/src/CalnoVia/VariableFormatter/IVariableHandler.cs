namespace CalnoVia.VariableFormatter;

/// <summary>
/// Writes the text of one variable. Handlers are made by a dispatcher for each variable code,
/// with the constructor (FormatterContext, string parameters).
/// </summary>
public interface IVariableHandler
{
	/// <summary>The object that does the emitting (usually the handler itself).</summary>
	IVariableHandler Handler { get; }

	bool IncludePrefix { get; set; }

	/// <summary>Appends the variable's text to the context's StringBuilder; true when the
	/// variable has a value.</summary>
	bool Emit(FormatterContext context, string parameters);
}
