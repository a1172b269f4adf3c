using CalnoVia.Utility;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// Finds the handler for a variable code and the handler for a switch. As a handler itself it
/// writes a variable that has no handler.
/// </summary>
public interface IVariableDispatcher : IVariableHandler
{
	/// <summary>The application's object the handlers work on.</summary>
	object AppContext { get; }

	bool UsePartHandler { get; set; }

	int HandlerCount { get; }

	ITextHandler TextHandler { get; }

	void SetAppContext(object obj);

	void RegisterHandler(string code, Type handlerType);

	IVariableHandler GetItemHandler(FormatterContext context, string parameters);

	ISwitchHandler GetSwitchHandler(FormatterContext context, EmitSwitchStart emitter);

	INamedParts GetParts(string group);

	void SetParts(string group, INamedParts parts);
}
