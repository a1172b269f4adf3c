using CalnoVia.Utility;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// Finds the handler for a variable code and the handler for a switch.
/// </summary>
public interface IVariableDispatcher
{
	/// <summary>The application's object the handlers work on.</summary>
	object AppContext { get; }

	IVariableHandler Handler { get; }

	bool IncludePrefix { get; set; }

	bool UsePartHandler { get; set; }

	int HandlerCount { get; }

	ITextHandler TextHandler { get; }

	void SetAppContext(object obj);

	void RegisterHandler(string code, Type handlerType);

	IVariableHandler GetItemHandler(FormatterContext context, string parameters);

	ISwitchHandler GetSwitchHandler(FormatterContext context, EmitSwitchStart emitter);

	INamedParts GetParts(string group);

	void SetParts(string group, INamedParts parts);

	bool Emit(FormatterContext context, string parameters);
}
