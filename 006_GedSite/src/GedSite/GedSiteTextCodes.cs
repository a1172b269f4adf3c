using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using GedSite.Variables;

namespace GedSite;

/// <summary>Manages text codes.  Given text containing text codes, it will replace the
/// text codes with alternative text and return the replaced text.</summary>
internal sealed class GedSiteTextCodes
{
	private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	private GedSiteTextCodesParser? _parser;
	private readonly OutputContext _oc;
	private IVariableDispatcher? _dispatcher;
	private Formatter? _formatter;

	public GedSiteTextCodes(OutputContext outputContext)
	{
		_oc = outputContext;
		Source = String.Empty;
	}

	public string Source { get; set; }

	/// <summary>Part of the deferred initialization scheme.</summary>
	private void Initialize()
	{
		_parser = new GedSiteTextCodesParser();
		VariableDispatcher d = new(_oc);
		d.RegisterTagSentenceHandlers(nameof(_oc));
		d.RegisterOtherHandlers(nameof(_oc));
		_dispatcher = d;
		_formatter = new Formatter(_oc.Formatter.PunctuationHandler);
	}

	/// <summary>Main replace method.</summary>
	/// <param name="text"></param>
	/// <param name="removeEscapes"></param>
	/// <returns></returns>
	public string Replace(string text, bool removeEscapes)
	{
		// Null or empty
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}

		// Doesn't contain the open square brackets
		if (text.IndexOf('[') == -1)
		{
			return text;
		}

		if (_parser is null)
		{
			Initialize();
		}

		try
		{
			List<IEmitter> tree = _parser!.ParseFormat(text);
			StringBuilder sb = new();

			_formatter!.Format(_dispatcher!, tree, sb, removeEscapes);
			return sb.ToString();
		}
		catch (UnbalancedException e)
		{
			log.Warn("Unbalanced {0} characters in text{2}: '{1}'", e.Message, ValueForLog(text), SourceText(_dispatcher));
		}
		catch (Exception e)
		{
			log.Warn("Error '{0}' parsing text{2}: {1}", e.Message, ValueForLog(text), SourceText(_dispatcher));
		}

		text = StringUtilities.ReplaceNewLinesWithBreak(text);
		return text;
	}

	/// <summary>Return the source of an original text for the log message.</summary>
	/// <param name="dispatcher"></param>
	/// <returns></returns>
	private string SourceText(IVariableDispatcher? dispatcher)
	{
		string prefix = Source.Prefix(" from ");
		if (dispatcher is not null)
		{
			if (dispatcher.AppContext is VariableContext vc)
			{
				Person? person = vc.OutputContext.Subject;
				if (person is not null)
				{
					return prefix + " for person #" + person.ID.ToString("N0");
				}
			}
		}
		return prefix;
	}

	private static readonly char[] crlf = { '\r', '\n' };
	/// <summary>Return a string for the log.  If the string length is 128 characters or more, it is truncated
	/// and "..." is added.  Additionally, carriage returns and new lines are replaced with \r and \n.</summary>
	/// <param name="text"></param>
	/// <returns></returns>
	private static string ValueForLog(string text)
	{
		if (text.Length < 0x80 && text.IndexOfAny(crlf) == -1)
		{
			return text;
		}
		if (text.Length >= 0x80)
		{
			text = text[..0x80] + "...";
		}
		if (text.IndexOfAny(crlf) != -1)
		{
			text = text.Replace("\r", "\\r");
			text = text.Replace("\n", "\\n");
		}
		return text;
	}
}
