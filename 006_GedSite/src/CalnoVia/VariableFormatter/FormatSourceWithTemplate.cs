using System.Reflection;
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.Utility;

namespace CalnoVia.VariableFormatter;

/// <summary>
/// Formats a source or citation with its full, short and bibliography templates, from the parts
/// set through <see cref="Dispatcher"/>. A kind without a template uses the fallback formatter,
/// else the full template.
/// </summary>
public class FormatSourceWithTemplate : ISourceFormatter
{
	private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

	private readonly IParser _parser;
	private readonly ISourceFormatter? _fallback;
	private readonly string _name;
	private readonly Dictionary<string, List<IEmitter>> _parsed = new Dictionary<string, List<IEmitter>>();
	private readonly string _fullTemplate;
	private readonly string _shortTemplate;
	private readonly string _bibliographyTemplate;

	/// <param name="fallback">formats the kinds this one has no template for; null to use the full template</param>
	/// <param name="name">the templates' name, for messages</param>
	public FormatSourceWithTemplate(IParser parser, IVariableDispatcher dispatcher, ISourceFormatter? fallback, string fullTemplate, string shortTemplate, string bibliographyTemplate, string name)
	{
		_parser = parser;
		Dispatcher = new SourceTemplateDispatcher(dispatcher);
		_fallback = fallback;
		_fullTemplate = fullTemplate ?? string.Empty;
		_shortTemplate = shortTemplate ?? string.Empty;
		_bibliographyTemplate = bibliographyTemplate ?? string.Empty;
		_name = name;
	}

	public SourceTemplateDispatcher Dispatcher { get; }

	public IPunctuationHandler? PunctuationHandler { get; set; }

	public void Format(StringBuilder sb, PartsFormatType formatType)
	{
		string template = formatType switch
		{
			PartsFormatType.Short => _shortTemplate,
			PartsFormatType.Bibliography => _bibliographyTemplate,
			_ => _fullTemplate,
		};
		if (template.Length == 0)
		{
			if (_fallback != null)
			{
				_fallback.Format(sb, formatType);
				return;
			}
			template = _fullTemplate;
		}

		Format(template, sb);
		SourceFormatterContext? context = Dispatcher.Context;
		if (context != null && context.AddsText)
		{
			var added = new StringBuilder();
			Format(context.AddSourceText, added);
			if (added.Length > 0 && sb.Length > 0)
			{
				sb.Append(' ');
			}
			sb.Append(added);
		}
	}

	private void Format(string template, StringBuilder sb)
	{
		if (!_parsed.TryGetValue(template, out List<IEmitter>? items))
		{
			try
			{
				items = _parser.ParseFormat(template);
			}
			catch (ParserException pe)
			{
				log.Error("Parse error in source template {0}: {1}", _name, pe.Message);
				throw;
			}
			_parsed[template] = items;
		}
		var formatter = PunctuationHandler != null ? new Formatter(PunctuationHandler) : new Formatter();
		formatter.Format(Dispatcher.VariableDispatcher, items, sb);
	}
}
