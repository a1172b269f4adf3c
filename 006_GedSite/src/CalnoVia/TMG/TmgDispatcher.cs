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
public sealed class TmgDispatcher : PartsDispatcher
{
	public TmgDispatcher()
		: base(null)
	{
	}

	/// <summary>The format of an unknown code ({0} is the code), from the strings; "" leaves it out.</summary>
	public string UnknownFormat { get; set; } = string.Empty;

	/// <summary>Registers the handlers of TMG's text-style codes (BOLD, /BOLD…).</summary>
	public override void RegisterHandlers()
	{
		HtmlPairHandler.RegisterHandlers(this);
	}

	/// <summary>Adds the handlers of the codes of TMG sentences that the program's own dispatcher lacks.</summary>
	internal static void RegisterTmgHandlers(VariableDispatcher variableDispatcher)
	{
		HtmlPairHandler.RegisterHandlers(variableDispatcher);
	}

	public override IVariableHandler GetItemHandler(FormatterContext context, string parameters)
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

	public override bool Emit(FormatterContext context, string parameters)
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
		return base.Emit(context, parameters);
	}
}
