using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using GedSite;
using GedSite.Variables;

namespace CalnoVia.RootsMagic;

/// <summary>
/// Formats the variables of RootsMagic source templates ([Page], [Author]...): each is a part of the
/// source set with SetParts("default", ...) ("Group.Part" reads another group, e.g. Repository.Name).
/// Codes with a registered handler go to that handler; &lt;?[Field]|...|...&gt; switches on whether a
/// field has a value.
/// </summary>
public sealed class SourceDispatcher : IVariableDispatcher
{
	private const string kDefaultGroup = "default";
	private const string kValueSwitch = "RM?";

	private readonly Dictionary<string, Type> _handlers = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
	private readonly Dictionary<string, INamedParts> _partsGroups = new Dictionary<string, INamedParts>(StringComparer.OrdinalIgnoreCase);

	/// <param name="dateFormatterContext">the output context while a book is written, else the date formats alone (while loading)</param>
	public SourceDispatcher(IDateFormatterContext dateFormatterContext)
	{
		AppContext = dateFormatterContext is OutputContext outputContext ? new VariableContext(outputContext) : dateFormatterContext;
	}

	public IVariableHandler Handler => this;

	public bool IncludePrefix { get; set; }

	/// <summary>Whether parts are written as HTML by the HtmlPartsHandler rather than as plain text.</summary>
	public bool UsePartHandler { get; set; }

	public ITextHandler TextHandler { get; set; } = null!;

	public object AppContext { get; private set; }

	public int HandlerCount => _handlers.Count;

	public void SetAppContext(object obj)
	{
		AppContext = obj;
	}

	/// <summary>Registers the handlers of the codes RootsMagic templates use beside the parts.</summary>
	public void RegisterHandlers()
	{
		RegisterHandler("stop", typeof(ConditionalPeriodHandlerHtml));
	}

	public void RegisterHandler(string code, Type handlerType)
	{
		_handlers[code] = handlerType;
	}

	public IVariableHandler GetItemHandler(FormatterContext context, string parameters)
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

	public ISwitchHandler GetSwitchHandler(FormatterContext context, EmitSwitchStart emitter)
	{
		if (emitter.SwitchOperator == kValueSwitch)
		{
			return new RootsMagicSwitchValue(this, context, emitter);
		}
		throw new NotSupportedException("Switch operator '" + emitter.SwitchOperator + "'");
	}

	public bool Emit(FormatterContext context, string parameters)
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
