using CalnoVia.VariableFormatter;

namespace CalnoVia.GEDCOM;

/// <summary>
/// Writes the HTML tag of a text-style code: BOLD and /BOLD give &lt;b&gt; and &lt;/b&gt;, likewise
/// ITAL (i), UND (u), SUP, SUB, and CENTER and INDENT a div with that class. Registered for those
/// codes on the dispatchers of source templates and TMG sentences.
/// </summary>
public class HtmlPairHandler : IVariableHandler
{
	private static readonly Dictionary<string, (string Open, string Close)> Tags = new(StringComparer.OrdinalIgnoreCase)
	{
		["BOLD"] = ("<b>", "</b>"),
		["ITAL"] = ("<i>", "</i>"),
		["UND"] = ("<u>", "</u>"),
		["SUP"] = ("<sup>", "</sup>"),
		["SUB"] = ("<sub>", "</sub>"),
		["CENTER"] = ("<div class=\"center\">", "</div>"),
		["INDENT"] = ("<div class=\"indent\">", "</div>"),
	};

	private readonly string _html;

	public HtmlPairHandler(FormatterContext context, string parameters)
	{
		string code = context.CurrentCode;
		bool closing = code.StartsWith("/", StringComparison.Ordinal);
		_html = Tags.TryGetValue(closing ? code.Substring(1) : code, out var pair) ? (closing ? pair.Close : pair.Open) : string.Empty;
	}

	public IVariableHandler Handler => this;

	public bool IncludePrefix { get; set; }

	public bool Emit(FormatterContext context, string parameters)
	{
		context.StringBuilder.Append(_html);
		return _html.Length > 0;
	}

	/// <summary>Registers the handler for each code and its closing "/" code.</summary>
	public static void RegisterHandlers(IVariableDispatcher dispatcher)
	{
		foreach (string code in Tags.Keys)
		{
			dispatcher.RegisterHandler(code, typeof(HtmlPairHandler));
			dispatcher.RegisterHandler("/" + code, typeof(HtmlPairHandler));
		}
	}
}
