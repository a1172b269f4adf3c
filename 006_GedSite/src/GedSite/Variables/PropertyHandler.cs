using CalnoVia.Genealogy.Forms;
using CalnoVia.Properties;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables;

/// <summary>
/// Represents a format that replaces a variable with a project property value.
/// </summary>
internal sealed class PropertyHandler : IVariableHandler
{
	/// <summary>
	/// Initializes a format based on gened data.
	/// </summary>
	/// <param name="context">The context used while formatting a variable marker to produce text.</param>
	/// <param name="parameters">Any parameters that are defined in braces after the format name.</param>
	public PropertyHandler(FormatterContext context, string parameters)
	{
		Handler = this;
		VariableContext app = (context.AppContext as VariableContext)!;
		_value = app.PropertiesContext.File.GetValueString(parameters);
		if (app.PropertiesContext.Definitions.TryGetValue(parameters, out PropertyDefinition def)
			&& def.IsPath() && _value.IndexOf('\\') != -1)
		{
			// This is an imperfect fix! There are cases where we need to keep double
			// backslashes just as they are, but this is more likely to be a directory
			// path that is typed in, and then &F will need to escape this back out
			// to single backslashes
			_value = _value.Replace("\\", "\\\\");
		}
		_result = !string.IsNullOrEmpty(_value);
	}

	/// <summary>
	/// Gets the format handler: set to this format.
	/// </summary>
	public IVariableHandler? Handler { get; }

	/// <summary>
	/// Gets or sets a value indicating whether to include a sub-format prefix in the result.
	/// </summary>
	public bool IncludePrefix { get => _includePrefix; set => _includePrefix = value; }

	/// <summary>
	/// Adds text to the end of the output.
	/// </summary>
	/// <param name="context">The context used while formatting a variable marker to produce text.</param>
	/// <param name="parameters">Any parameters that are defined in braces after the format name.</param>
	/// <returns><see langword="true"/> if some text was added to the output; otherwise <see langword="false"/>.</returns>
	public bool Emit(FormatterContext context, string parameters)
	{
		context.StringBuilder.Append(_value);
		return _result;
	}

	private bool _includePrefix;
	private readonly string _value;
	private readonly bool _result;
}
