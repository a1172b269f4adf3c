using CalnoVia.VariableFormatter;

namespace CalnoVia.RootsMagic;

/// <summary>
/// A switch on whether the tested variable has a value: the first alternative when it has, the
/// second (if there is one) when it has not.
/// </summary>
internal sealed class RootsMagicSwitchValue : ISwitchHandler
{
	private const int kAltSkip = -1;
	private const int kAltValue = 0;
	private const int kAltNoValue = 1;

	private readonly IVariableHandler? _handler;
	private readonly string _variable;
	private readonly int _alternatives;

	public RootsMagicSwitchValue(IVariableDispatcher variableDispatcher, FormatterContext context, EmitSwitchStart emitter)
		: this(variableDispatcher, context, emitter, emitter.SwitchVariable)
	{
	}

	internal RootsMagicSwitchValue(IVariableDispatcher variableDispatcher, FormatterContext context, EmitSwitchStart emitter, string variable)
	{
		_variable = variable;
		_alternatives = emitter.Alternatives;
		if (variable.Length > 0)
		{
			_handler = variableDispatcher.GetItemHandler(context, variable);
		}
	}

	public int ChooseAlternative(FormatterContext context)
	{
		if (HasValue(context))
		{
			return kAltValue;
		}
		return _alternatives > 1 ? kAltNoValue : kAltSkip;
	}

	/// <summary>Emits the variable and takes its text back out: only its answer counts.</summary>
	private bool HasValue(FormatterContext context)
	{
		if (_handler is null)
		{
			return false;
		}
		var sb = context.StringBuilder;
		int length = sb.Length;
		bool inComparison = context.InComparison;
		context.InComparison = true;
		try
		{
			return _handler.Emit(context, _variable);
		}
		finally
		{
			context.InComparison = inComparison;
			sb.Length = length;
		}
	}
}
