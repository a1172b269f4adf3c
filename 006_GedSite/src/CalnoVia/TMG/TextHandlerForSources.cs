using System.Text;
using CalnoVia.VariableFormatter;

namespace CalnoVia.TMG;

/// <summary>
/// The text handler of TMG source templates: the text of a source (which may hold TMG sentence
/// variables) is formatted by the TMG tag-text dispatcher of the book being written
/// (<see cref="Dispatcher"/>, set by the book maker) with that dispatcher's own text handler.
/// Until one is set the text is left as it is.
/// </summary>
public sealed class TextHandlerForSources : ITextHandler
{
	private int _depth;

	public IVariableDispatcher? Dispatcher { get; set; }

	public int Depth
	{
		get => Dispatcher?.TextHandler?.Depth ?? _depth;
		set
		{
			_depth = value;
			if (Dispatcher?.TextHandler is ITextHandler textHandler)
			{
				textHandler.Depth = value;
			}
		}
	}

	public void Initialize(object applicationObject)
	{
		Dispatcher?.TextHandler?.Initialize(applicationObject);
	}

	public string Format(IVariableDispatcher dispatcher, string text) =>
		Dispatcher?.TextHandler is ITextHandler textHandler ? textHandler.Format(Dispatcher, text) : text;

	public void Format(StringBuilder sb, IVariableDispatcher dispatcher, string text)
	{
		sb.Append(Format(dispatcher, text));
	}

	public void Format(IVariableDispatcher dispatcher, StringBuilder sink, StringBuilder text)
	{
		sink.Append(Format(dispatcher, text.ToString()));
	}
}
