using System.Text;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// Formats free text (a memo, a note) that may hold variables of the data file's program.
/// </summary>
public interface ITextHandler
{
	/// <summary>How deep in nested formatting the text is.</summary>
	int Depth { get; set; }

	void Initialize(object applicationObject);

	string Format(IVariableDispatcher dispatcher, string text);

	void Format(StringBuilder sb, IVariableDispatcher dispatcher, string text);

	void Format(IVariableDispatcher dispatcher, StringBuilder sink, StringBuilder text);
}
