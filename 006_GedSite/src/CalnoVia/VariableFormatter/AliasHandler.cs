namespace CalnoVia.VariableFormatter;

/// <summary>
/// A variable code that stands for another variable: <see cref="GetAlias"/> gives the variable
/// text it is written as, and that variable's handler emits it.
/// </summary>
public abstract class AliasHandler : IVariableHandler
{
	private readonly string _code;
	private readonly string _parameters;

	protected AliasHandler(FormatterContext context, string parameters)
	{
		_code = context.CurrentCode;
		_parameters = parameters ?? string.Empty;
	}

	public IVariableHandler Handler => this;

	public bool IncludePrefix { get; set; }

	/// <summary>The variable text that the code (with its parameters) stands for.</summary>
	public abstract string GetAlias(string code, string parameters);

	public bool Emit(FormatterContext context, string parameters)
	{
		string alias = GetAlias(_code, _parameters);
		IVariableHandler handler = context.VariableDispatcher.GetItemHandler(context, alias);
		handler.IncludePrefix = IncludePrefix;
		return handler.Emit(context, alias);
	}
}
