namespace CalnoVia.VariableFormatter;

/// <summary>What a source template is formatting.</summary>
public enum SourceContext
{
	Citation,
	Source
}
