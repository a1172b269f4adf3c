using System.Text;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// What the handlers of one formatting run share: the text written so far, the dispatcher and
/// the application's context.
/// </summary>
public class FormatterContext
{
	public FormatterContext(IVariableDispatcher variableDispatcher, StringBuilder stringBuilder, IPunctuationHandler punctuationHandler, int depth, bool removeEscapes)
	{
		VariableDispatcher = variableDispatcher;
		StringBuilder = stringBuilder;
		PunctuationHandler = punctuationHandler;
		Depth = depth;
		RemoveEscapes = removeEscapes;
		StartLength = stringBuilder.Length;
	}

	/// <summary>The output.</summary>
	public StringBuilder StringBuilder { get; }

	public IVariableDispatcher VariableDispatcher { get; }

	/// <summary>The application's object (the dispatcher's).</summary>
	public object AppContext => VariableDispatcher.AppContext;

	/// <summary>The code of the variable whose handler was made last.</summary>
	public string CurrentCode { get; set; } = string.Empty;

	public TextTransforms Transforms { get; } = new TextTransforms();

	public IPunctuationHandler PunctuationHandler { get; }

	/// <summary>True while a condition is evaluated (its text is not output).</summary>
	public bool InComparison { get; set; }

	/// <summary>How deep in nested formatting this run is (0 for a sentence).</summary>
	public int Depth { get; }

	/// <summary>Whether backslash escapes are removed from the template's text.</summary>
	public bool RemoveEscapes { get; }

	/// <summary>The length of the output when the run started.</summary>
	public int StartLength { get; }

	internal bool Ended { get; set; }
}
