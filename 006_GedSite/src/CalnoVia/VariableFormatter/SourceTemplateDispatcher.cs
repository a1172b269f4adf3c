using CalnoVia.Utility;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// The dispatcher side of a <see cref="FormatSourceWithTemplate"/>: sets the parts groups of the
/// source or citation on the dispatcher the template is formatted with, and keeps the
/// <see cref="SourceFormatterContext"/> of the formatting (the dispatcher's own application context
/// stays, for its handlers read it).
/// </summary>
public class SourceTemplateDispatcher
{
	private readonly Dictionary<string, INamedParts?> _set = new Dictionary<string, INamedParts?>(StringComparer.OrdinalIgnoreCase);

	public SourceTemplateDispatcher(IVariableDispatcher dispatcher)
	{
		VariableDispatcher = dispatcher;
	}

	public IVariableDispatcher VariableDispatcher { get; }

	public SourceFormatterContext? Context { get; private set; }

	public void SetAppContext(object context)
	{
		Context = context as SourceFormatterContext;
	}

	/// <summary>Sets a parts group (null for none); returns the parts it held before.</summary>
	public INamedParts? SetParts(string group, INamedParts? parts)
	{
		_set.TryGetValue(group, out INamedParts? previous);
		_set[group] = parts;
		VariableDispatcher.SetParts(group, parts!);
		return previous;
	}
}
