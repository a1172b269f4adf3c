using CalnoVia.Utility;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// Emits one named part from the dispatcher's parts group (the "default" group unless named),
/// or from the parts given.
/// </summary>
public class NamedPartsHandler : IVariableHandler
{
	private const string kDefaultGroup = "default";

	private readonly string _part;
	private readonly string _group;
	private readonly INamedParts? _parts;

	public NamedPartsHandler(FormatterContext context, string part, string group, INamedParts? parts)
	{
		_part = part ?? string.Empty;
		_group = string.IsNullOrEmpty(group) ? kDefaultGroup : group;
		_parts = parts;
	}

	public IVariableHandler Handler => this;

	public bool IncludePrefix { get; set; }

	/// <summary>The part's text, or the empty string.</summary>
	public string GetValue(FormatterContext context, string part)
	{
		// "Group.Part" reads a part of another group, as Repository.Name
		int dot = _parts == null ? part.IndexOf('.') : -1;
		INamedParts? parts = _parts ?? context.VariableDispatcher.GetParts(dot > 0 ? part.Substring(0, dot) : _group);
		return parts?[part.Substring(dot + 1)] ?? string.Empty;
	}

	public bool Emit(FormatterContext context, string parameters)
	{
		string value = GetValue(context, _part);
		context.StringBuilder.Append(value);
		return value.Length > 0;
	}
}
