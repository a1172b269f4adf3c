using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using GedSite;
using GedSite.Variables;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// The dispatcher of source templates (TMG, Family Historian, RootsMagic): a code with a registered
/// handler goes to it; <c>Group.Part</c> reads a part of another group (e.g. Repository.Name); any
/// other code is a part of the source, the "default" group, written as HTML by the HtmlPartsHandler
/// when <see cref="UsePartHandler"/> is set.
/// </summary>
public abstract class PartsDispatcher : IVariableDispatcher, IVariableHandler
{
	protected const string kDefaultGroup = "default";

	protected readonly Dictionary<string, Type> _handlers = new(StringComparer.OrdinalIgnoreCase);
	private readonly Dictionary<string, INamedParts> _partsGroups = new(StringComparer.OrdinalIgnoreCase);

	/// <param name="dateFormatterContext">the output context while a book is written, else the date formats alone (while loading); null when set later</param>
	protected PartsDispatcher(IDateFormatterContext? dateFormatterContext)
	{
		AppContext = dateFormatterContext is OutputContext outputContext ? new VariableContext(outputContext) : dateFormatterContext!;
	}

	public IVariableHandler Handler => this;

	public bool IncludePrefix { get; set; }

	/// <summary>Whether parts are written as HTML by the HtmlPartsHandler rather than as plain text.</summary>
	public bool UsePartHandler { get; set; }

	public ITextHandler TextHandler { get; set; } = null!;

	public object AppContext { get; private set; }

	public int HandlerCount => _handlers.Count;

	public void SetAppContext(object appContext)
	{
		AppContext = appContext;
	}

	/// <summary>Registers the handlers of the codes the templates use beside the parts.</summary>
	public abstract void RegisterHandlers();

	public void RegisterHandler(string code, Type handlerType)
	{
		_handlers[code] = handlerType;
	}

	public virtual IVariableHandler GetItemHandler(FormatterContext context, string parameters)
	{
		var codeAndParameters = new CodeAndParameters(parameters);
		if (_handlers.TryGetValue(codeAndParameters.Code, out Type? handlerType))
		{
			context.CurrentCode = codeAndParameters.Code;
			return ((IVariableHandler)Activator.CreateInstance(handlerType, context, codeAndParameters.Parameters)).Handler;
		}
		var (group, part, count) = codeAndParameters.Code.SplitAt('.');
		if (count == 2)
		{
			return new NamedPartsHandler(context, part, group, null).Handler;
		}
		if (UsePartHandler)
		{
			return new HtmlPartsHandler(context, parameters).Handler;
		}
		return new NamedPartsHandler(context, codeAndParameters.Code, string.Empty, null).Handler;
	}

	public virtual ISwitchHandler GetSwitchHandler(FormatterContext context, EmitSwitchStart emitter)
	{
		throw new NotSupportedException("Switch operator '" + emitter.SwitchOperator + "'");
	}

	public virtual bool Emit(FormatterContext context, string parameters)
	{
		return GetItemHandler(context, parameters).Emit(context, parameters);
	}

	public INamedParts GetParts(string group)
	{
		if (_partsGroups.TryGetValue(group, out INamedParts? parts) || _partsGroups.TryGetValue(kDefaultGroup, out parts))
		{
			return parts;
		}
		return null!;
	}

	public void SetParts(string group, INamedParts parts)
	{
		_partsGroups[group] = parts;
	}
}
