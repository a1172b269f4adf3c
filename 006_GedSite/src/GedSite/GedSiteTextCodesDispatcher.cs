using System;
using System.Collections.Generic;
using System.Text;

using GedSite.Variables;

using CalnoVia.Utility;
using CalnoVia.VariableFormatter;

namespace GedSite;

/// <summary>Text code dispatcher.  Given a string like "VARIABLE INDEX", it will decide
/// which handler gets the string and create an instance of that handler.</summary>
internal sealed class GedSiteTextCodesDispatcher : IVariableDispatcher, IVariableHandler
{
	private readonly VariableContext _variableContext;
	private readonly Dictionary<string, System.Type> _handlers;

	public GedSiteTextCodesDispatcher(VariableContext variableContext)
	{
		_handlers = new Dictionary<string, System.Type>(StringComparer.OrdinalIgnoreCase);
		_variableContext = variableContext;

		RegisterHandler("ALINK", typeof(AnchorLinkHandler));
		RegisterHandler("ANCHOR", typeof(AnchorHandler));
		RegisterHandler("CIT", typeof(CitationHandler));
		RegisterHandler("CITE", typeof(CitationHandler));
		RegisterHandler("FOOTNOTE", typeof(CitationHandler));
		RegisterHandler("INCLUDE", typeof(IncludeFileHandler));
		RegisterHandler("LCIT", typeof(LinkedCitationHandler));
		RegisterHandler("PERSONID", typeof(PersonIdTextCodeHandler));
		RegisterHandler("PERSON", typeof(PersonLinkHandler));
		RegisterHandler("PERSON-IMAGE", typeof(PersonImageVariableHandler));
		RegisterHandler("SOURCE", typeof(SourceLinkHandler));
		RegisterHandler("TRANSFORM", typeof(TransformHandler));
		RegisterHandler("VARIABLE", typeof(VariableTextCodeHandler));
	}

	public ITextHandler? TextHandler => null;

	public IVariableHandler Handler => this;

	public bool IncludePrefix { get; set; }

	public bool UsePartHandler { get => false; set => throw new System.NotSupportedException(); }

	public object AppContext => _variableContext;

	public void SetAppContext(object obj)
	{
	}

	public int HandlerCount => _handlers.Count;

	public void RegisterHandler(string code, Type handlerType)
	{
		_ = _handlers.Remove(code);
		_handlers.Add(code, handlerType);
	}

	public IVariableHandler GetItemHandler(FormatterContext context, string parameters)
	{
		CodeAndParameters cap = new(parameters);
		if (_handlers.TryGetValue(cap.Code, out Type? type))
		{
			context.CurrentCode = cap.Code;
			// We can't put the "using" statement here because the caller is responsible for the Dispose.
			// However, the caller's caller may not create the IVariableHandler using a Handler
			// property... keep this in mind to avoid memory leaks!
			return ((IVariableHandler)System.Activator.CreateInstance(type, context, cap.Parameters)!).Handler!;
		}
		return this;
	}

	/// <summary>Text handler for the dispatcher.  If a text code could not be matched to
	/// a handler, it prints the text code unmodified.</summary>
	/// <param name="context"></param>
	/// <param name="parameters"></param>
	/// <returns></returns>
	public bool Emit(FormatterContext context, string parameters)
	{
		StringBuilder sb = context.StringBuilder;
		_ = sb.Append('[');
		_ = sb.Append(parameters);
		_ = sb.Append(']');
		return true;
	}
	/// <summary>Required by the interface, but not implemented.  Returns null.</summary>
	public INamedParts? GetParts(string group)
	{
		return null;
	}
	public void SetParts(string group, INamedParts parts)
	{
		throw new System.NotSupportedException();
	}
	public ISwitchHandler? GetSwitchHandler(FormatterContext context, EmitSwitchStart emitter)
	{
		throw new System.InvalidOperationException();
	}
}
