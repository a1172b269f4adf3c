/*
 * Formats text by handing any text that contains '[' to a GedSiteTextCodes replacer built from the
 * output context, and returning or appending other text unchanged. Initialize must run before any
 * Format call that reaches ReplaceVariables, because it creates the replacer. The dispatcher and
 * Depth play no part in the result.
 */
using System;
using System.Text;
using CalnoVia.VariableFormatter;
using CalnoVia.Text;

namespace GedSite.Variables
{
	internal sealed class TextHandlerGS : ITextHandler
	{
		private OutputContext _outputContext;
		private GedSiteTextCodes _textCodes;

		public int Depth { get; set; }

		public void Format(StringBuilder sb, IVariableDispatcher dispatcher, string text)
		{
			if (string.IsNullOrEmpty(text))
				return;

			sb.Append(ReplaceVariables(text));
		}

		public string Format(IVariableDispatcher dispatcher, string text)
		{
			if (string.IsNullOrEmpty(text))
				return string.Empty;

			return ReplaceVariables(text);
		}

		public void Format(IVariableDispatcher dispatcher, StringBuilder sink, StringBuilder text)
		{
			if (text.Length == 0)
				return;

			if (text.IndexOf('[') == (-1))
			{
				sink.Append(text);
				return;
			}

			sink.Append(ReplaceVariables(text.ToString()));
		}

		public void Initialize(object applicationObject)
		{
			_outputContext = applicationObject as OutputContext;
			_textCodes = new GedSiteTextCodes(_outputContext);
		}

		/// <summary>
		/// Text without '[' is returned as is, so the replacer only sees text that may hold codes.
		/// </summary>
		private string ReplaceVariables(string text)
		{
			if (text.IndexOf('[') == (-1))
				return text;

			return _textCodes.Replace(text, true);
		}
	}
}
