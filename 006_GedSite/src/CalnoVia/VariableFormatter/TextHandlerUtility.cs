using GedSite.Variables;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// Helpers for the text handlers' messages.
/// </summary>
internal static class TextHandlerUtility
{
	/// <summary>
	/// Where text was being formatted, for a log message: " for person #12 (Birth)", or empty.
	/// </summary>
	public static string GetPersonTagContext(VariableDispatcher? dispatcher)
	{
		VariableContext? variableContext = dispatcher?.VariableContext;
		if (variableContext?.Subject is null)
		{
			return string.Empty;
		}

		string text = $" for person #{variableContext.Subject.ID:N0}";
		string? label = variableContext.Tag?.TagType?.Label;
		return string.IsNullOrEmpty(label) ? text : $"{text} ({label})";
	}
}
