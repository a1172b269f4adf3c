using System;
using System.Text;
using System.Linq;
using CalnoVia.VariableFormatter;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;

namespace GedSite.Variables
{
	/// <summary>
	/// Replaces codes of the forms [N#], [R#], [DATE#] with actual variables
	/// </summary>
	internal sealed class TextHandlerForTmg : ITextHandler
	{
		private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());
		private static readonly char[] crlf = new char[] { '\r', '\n' };
		private TmgParser parser;
		private Formatter formatter;

		/// <summary>
		/// Initializes the parser
		/// </summary>
		/// <param name="applicationObject">Output context for parsing</param>
		public void Initialize(object applicationObject)
		{
			var c = applicationObject as OutputContext;
			parser = (TmgParser)ParserFactory.GetParser(c.File, ParserContext.TagText, "TMG Project");
			formatter = new Formatter() { RemoveLowBinary = false };
		}

		public int Depth { get { return formatter.Depth; } set { formatter.Depth = value; } }

		/// <summary>
		/// Returns a string where variables in the text have been replaced with actual values
		/// </summary>
		/// <param name="dispatcher">Variable dispatcher to resolve variables</param>
		/// <param name="text">Text to process</param>
		/// <returns>string with values of variables replaced by actual values</returns>
		public string Format(IVariableDispatcher dispatcher, string text)
		{
			if (string.IsNullOrEmpty(text))
				return text;

			if (text.IndexOf('[') == (-1))
			{
				var sb = new StringBuilder(text);
				EndOfSentence.RemoveSignalCharacters(sb, 0, false, true);
				return sb.ToString();
			}

			var result = new StringBuilder(text.Length + 256);
			FormatInt(result, dispatcher, text);
			return result.ToString();
		}

		/// <summary>
		/// Returns a property value with variables in the text replaced with actual values 
		/// </summary>
		/// <param name="sb">String builder to hold the result</param>
		/// <param name="dispatcher">A variable dispatcher to resolve variables</param>
		/// <param name="text">Text to process</param>
		public void Format(StringBuilder sb, IVariableDispatcher dispatcher, string text)
		{
			if (string.IsNullOrEmpty(text))
				return;

			if (text.IndexOf('[') == (-1))
			{
				var pos = sb.Length;
				sb.Append(text);
				EndOfSentence.RemoveSignalCharacters(sb, pos, false, true);
				return;
			}

			FormatInt(sb, dispatcher, text);
		}

		/// <summary>
		/// Writes a text string with parameters replaced by their values
		/// </summary>
		/// <param name="dispatcher">Dispatcher for formatting variables</param>
		/// <param name="sink">Output string builder</param>
		/// <param name="text">Text to process</param>
		public void Format(IVariableDispatcher dispatcher, StringBuilder sink, StringBuilder text)
		{
			if (text.Length == 0)
				return;

			if (text.IndexOf('[') == (-1))
			{
				EndOfSentence.RemoveSignalCharacters(text, 0, false, true);
				sink.Append(text);
				return;
			}

			var result = new StringBuilder(text.Length + 256);
			FormatInt(result, dispatcher, text.ToString());
			sink.Append(result);
		}

		private void FormatInt(StringBuilder sb, IVariableDispatcher variableDispatcher, string text)
		{
			var dispatcher = variableDispatcher as VariableDispatcher;

			var tag = dispatcher?.VariableContext.Tag;
			string error = null;
			try
			{
				var emitters = parser.ParseMemo(text);
				formatter.Format(variableDispatcher, emitters, sb);
			}
			catch(UnbalancedException e)
			{
				error = "Unbalanced " + e.Message + " characters in text";
			}
			catch (Exception e)
			{
				error = "Error " + e.Message + " parsing text";
			}
			finally
			{
				if (dispatcher != null)
					dispatcher.VariableContext.Tag = tag;
			}

			if (error == null)
				return;

			var person = TextHandlerUtility.GetPersonTagContext(dispatcher);
			log.Warn($"{error}{person}: '{ValueForLog(text)}'");

			text = text.Replace("[NL]", "<br/>");
			sb.Append(text);
		}

		private static string ValueForLog(string text)
		{
			if (text.Length < 64 && text.IndexOfAny(crlf) == -1)
				return text;

			if (text.Length >= 64)
				text = text.Substring(0, 64) + "...";

			if (text.IndexOfAny(crlf) != -1)
			{
				text = text.Replace("\r", "\\r");
				text = text.Replace("\n", "\\n");
			}

			return text;
		}
	}
}
