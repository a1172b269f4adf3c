/*
 * Formats templates whose every variable names a part. Each variable code becomes a
 * NamedPartsHandler, given an empty group, that reads the groups stored by SetParts. No handlers
 * can be registered, and switches are refused.
 */
using CalnoVia.Utility;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// A dispatcher whose every variable is a named part of the parts set with
/// <see cref="SetParts"/> ([Y] emits the part "Y").
/// </summary>
public class PartsOnlyDispatcher : IVariableDispatcher, IVariableHandler
{
	/// <summary>
	/// Keys ignore case, so "Default" and "default" name the same group.
	/// </summary>
	private readonly Dictionary<string, INamedParts> _partsGroups = new Dictionary<string, INamedParts>(StringComparer.OrdinalIgnoreCase);

	public object AppContext => this;

	public IVariableHandler Handler => this;

	public bool IncludePrefix { get; set; }

	/// <summary>
	/// Always reports true; a set is ignored.
	/// </summary>
	public bool UsePartHandler { get => true; set { } }

	public int HandlerCount => 0;

	public ITextHandler TextHandler => null!;

	public void SetAppContext(object obj)
	{
	}

	public void RegisterHandler(string code, Type handlerType)
	{
		throw new NotSupportedException("A parts dispatcher has no handlers");
	}

	public IVariableHandler GetItemHandler(FormatterContext context, string parameters)
	{
		// Only the code is kept here, though Emit still hands the full parameters to the handler.
		return new NamedPartsHandler(context, new CodeAndParameters(parameters).Code, string.Empty, null).Handler;
	}

	public ISwitchHandler GetSwitchHandler(FormatterContext context, EmitSwitchStart emitter)
	{
		throw new NotSupportedException("Switch operator '" + emitter.SwitchOperator + "'");
	}

	public INamedParts GetParts(string group)
	{
		// An unknown group falls back to "default"; with neither set, null comes back despite the
		// non-null return type.
		if (_partsGroups.TryGetValue(group, out INamedParts? parts) || _partsGroups.TryGetValue("default", out parts))
		{
			return parts;
		}
		return null!;
	}

	public void SetParts(string group, INamedParts parts)
	{
		_partsGroups[group] = parts;
	}

	public bool Emit(FormatterContext context, string parameters)
	{
		return GetItemHandler(context, parameters).Emit(context, parameters);
	}
}
