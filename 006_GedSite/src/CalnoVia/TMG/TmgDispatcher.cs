using CalnoVia.Genealogy;
using CalnoVia.GEDCOM;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using GedSite.Variables;

namespace CalnoVia.TMG;

/// <summary>
/// Formats the variables of TMG source templates ([AUTHOR], [TITLE], [CD]…): a code with a
/// registered handler goes to it, else it names a part of the source ("default" group) or of
/// another group (Group.Part). A code that names no part is written with <see cref="UnknownFormat"/>.
/// </summary>
public sealed class TmgDispatcher : IVariableDispatcher, IVariableHandler
{
	private const string kDefaultGroup = "default";

	private readonly Dictionary<string, Type> _handlers = new(StringComparer.OrdinalIgnoreCase);
	private readonly Dictionary<string, INamedParts> _partsGroups = new(StringComparer.OrdinalIgnoreCase);

	/// <summary>The format of an unknown code ({0} is the code), from the strings; "" leaves it out.</summary>
	public string UnknownFormat { get; set; } = string.Empty;

	public IVariableHandler Handler => this;

	public bool IncludePrefix { get; set; }

	public bool UsePartHandler { get; set; }

	public ITextHandler TextHandler { get; set; }

	public object AppContext { get; private set; }

	public int HandlerCount => _handlers.Count;

	public void SetAppContext(object appContext)
	{
		AppContext = appContext;
	}

	/// <summary>Registers the handlers of TMG's text-style codes (BOLD, /BOLD…).</summary>
	public void RegisterHandlers()
	{
		HtmlPairHandler.RegisterHandlers(this);
	}

	/// <summary>Adds the handlers of the codes of TMG sentences that the program's own dispatcher lacks.</summary>
	internal static void RegisterTmgHandlers(VariableDispatcher variableDispatcher)
	{
		HtmlPairHandler.RegisterHandlers(variableDispatcher);
	}

	public void RegisterHandler(string code, Type handlerType)
	{
		_handlers[code] = handlerType;
	}

	public IVariableHandler GetItemHandler(FormatterContext context, string parameters)
	{
		var codeAndParameters = new CodeAndParameters(parameters);
		context.CurrentCode = codeAndParameters.Code;
		if (_handlers.TryGetValue(codeAndParameters.Code, out var handlerType))
		{
			return ((IVariableHandler)Activator.CreateInstance(handlerType, context, codeAndParameters.Parameters)).Handler;
		}
		var (group, part, count) = codeAndParameters.Code.SplitAt('.');
		return count == 2
			? new NamedPartsHandler(context, part, group, null).Handler
			: new NamedPartsHandler(context, codeAndParameters.Code, kDefaultGroup, null).Handler;
	}

	public ISwitchHandler GetSwitchHandler(FormatterContext context, EmitSwitchStart emitter)
	{
		throw new NotSupportedException("Switch operator '" + emitter.SwitchOperator + "'");
	}

	public bool Emit(FormatterContext context, string parameters)
	{
		var code = new CodeAndParameters(parameters).Code;
		if (!_handlers.ContainsKey(code) && code.IndexOf('.') < 0
			&& !(GetParts(kDefaultGroup) is NamedParts parts && parts.Contains(code)))
		{
			if (UnknownFormat.Length == 0)
			{
				return false;
			}
			context.StringBuilder.AppendFormat(UnknownFormat, code);
			return true;
		}
		return GetItemHandler(context, parameters).Emit(context, parameters);
	}

	public INamedParts GetParts(string group)
	{
		if (_partsGroups.TryGetValue(group, out var parts) || _partsGroups.TryGetValue(kDefaultGroup, out parts))
		{
			return parts;
		}
		return null;
	}

	public void SetParts(string group, INamedParts parts)
	{
		_partsGroups[group] = parts;
	}
}
