namespace CalnoVia.VariableFormatter;

/// <summary>
/// What a source template formats (a citation or a source) and the text the project adds to it:
/// the sources.add-source-text template, added when sources.add-source-note names this kind
/// (append-to-citations, append-to-sources, append-to-both; ignore adds nothing).
/// </summary>
public class SourceFormatterContext
{
	public SourceFormatterContext(SourceContext context, string addSourceNote, string addSourceText)
	{
		Context = context;
		AddSourceNote = addSourceNote ?? string.Empty;
		AddSourceText = addSourceText ?? string.Empty;
	}

	public SourceContext Context { get; }

	public string AddSourceNote { get; }

	/// <summary>The template of the text to add (variables are the parts being formatted).</summary>
	public string AddSourceText { get; }

	/// <summary>Whether <see cref="AddSourceText"/> is added in this context.</summary>
	public bool AddsText
	{
		get
		{
			if (AddSourceText.Length == 0)
			{
				return false;
			}
			switch (AddSourceNote)
			{
				case "append-to-both":
					return true;
				case "append-to-citations":
					return Context == SourceContext.Citation;
				case "append-to-sources":
					return Context == SourceContext.Source;
				default:
					return false;
			}
		}
	}
}
