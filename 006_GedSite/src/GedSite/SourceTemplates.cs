/*
 * Formats citations and sources through configurable templates. The constructor reads the property
 * file to pick the punctuation handler, parser, dispatchers and source format type, and builds the
 * citation and source formatters only when citations are shown. Each format call loads the item's
 * part groups and app context into a shared formatter's dispatcher, formats the item, then passes
 * the text through the text handler. FormatCitation runs whichever method formatWithCitation
 * points at and records non-empty results in SourceReferences, so that property must be assigned
 * first.
 */
using System;
using System.Text;
using CalnoVia.VariableFormatter;
using CalnoVia.Utility;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Text;
using GedSite.Variables;

namespace GedSite
{
	internal sealed class SourceTemplates
	{
		private const int kStringBuilderSize = 512;
		private const string kRepositoryPartGroup = "Repository";

		public SourceTemplates(OutputContext outputContext)
		{
			_oc = outputContext;

			CalnoVia.Properties.PropertiesContext pc = outputContext.PropertiesContext;
			CalnoVia.Properties.PropertyFile propertyFile = pc.File;

			string sentenceLanguage = propertyFile.GetValueString("language.sentence-language");
			_punctuationHandler = PunctuationHandlerFactory.GetHandler(sentenceLanguage);
			_parser = ParserFactory.GetParser(propertyFile, ParserContext.Source, kSoftwareName);
			_sourceDispatcher = ParserFactory.GetDispatcher(outputContext, ParserContext.Source, kSoftwareName, Database.SourceApplication);
			_textDispatcher = ParserFactory.GetDispatcher(outputContext, ParserContext.Source, Database.SourceApplication);
			_textHandler = _textDispatcher.TextHandler;

			_citationContext = new SourceFormatterContext(
				 SourceContext.Citation
				,propertyFile.GetValueString("sources.add-source-note")
				,propertyFile.GetValueString("sources.add-source-text")
			);

			_sourceContext = new SourceFormatterContext(
				 SourceContext.Source
				,propertyFile.GetValueString("sources.add-source-note")
				,propertyFile.GetValueString("sources.add-source-text")
			);

			// Without citations shown, citationFormatter, sourceFormatter and formatWithCitation
			// stay null until SetCitationTemplate or SetSourceTemplate assigns them, so the format
			// methods depend on one of those paths having run.
			if (outputContext.ShowCitations)
			{
				InitializeCitationFormatter(pc);
				InitializeSourceFormatter(pc);
			}

			// Full is the default; only a TMG Project database reads tmg.source-template, and any
			// value other than short or bibliography also gives Full.
			_sourceFormatType = PartsFormatType.Full;
			if (Database.SourceApplication == "TMG Project")
			{
				string template = propertyFile.GetValueString("tmg.source-template");
				switch (template)
				{
					case "short":
						_sourceFormatType = PartsFormatType.Short;
						break;
					case "bibliography":
						_sourceFormatType = PartsFormatType.Bibliography;
						break;
					default:
						_sourceFormatType = PartsFormatType.Full;
						break;
				}
			}
		}

		public SourceReferences SourceReferences { get; set; }


		#region Private


		/// <summary>
		/// Builds the citation formatter from the full and short template keys, then maps
		/// sources.citation-template to a format method: f is full, s is short, f-s is full on
		/// first use and short afterwards. Any other value leaves formatWithCitation as it was.
		/// </summary>
		private void InitializeCitationFormatter(CalnoVia.Properties.PropertiesContext pc)
		{
			citationFormatter = GetFormatter(pc, "sources.t-c-f", "sources.t-c-s", "Default Citation Templates");
			string citationTemplate = pc.File.GetValueString("sources.citation-template");
			switch (citationTemplate)
			{
				case "f":
					formatWithCitation = new FormatWithCitation(FormatFull);
					return;
				case "s":
					formatWithCitation = new FormatWithCitation(FormatShort);
					return;
				case "f-s":
					formatWithCitation = new FormatWithCitation(FormatFullThenShort);
					break;
			}
		}


		public static string PrepareText(OutputContext outputContext, string text)
		{
			// Convert << and >> to "proper" quotes.
			text = text.ReplaceDoubleAngles();

			// Linkify URLs.
			text = ReplaceUrl.ReplaceUrls(text, new UrlReplacer(outputContext.LinkifyUrl));

			return text;
		}


		/// <summary>
		/// Only a non-empty result is added to SourceReferences, so a citation whose template
		/// yields nothing is not counted as referenced.
		/// </summary>
		internal string FormatCitation(CitationReferences citationReferences, Citation citation)
		{
			string s = formatWithCitation(citationReferences, citation);
			if (!s.IsNullOrEmpty())
			{
				SourceReferences.AddReference(citation);
			}
			return s;
		}


		/// <summary>
		/// Full text is built first because it is both the fallback result and the key for the
		/// repeat check. Example: full text already held in citationReferences for source S is
		/// returned again; different text for S after S was output returns the short form; no
		/// source, or a new source, returns full.
		/// </summary>
		private string FormatFullThenShort(CitationReferences citationReferences, Citation citation)
		{
			string sFull = FormatFull(citationReferences, citation);
			if (citation.Source != null && citationReferences.ContainsReference(citation.Source.ID, sFull))
			{
				return sFull;
			}
			bool sourcePreviouslyOutput = false;
			if (citation.Source != null)
			{
				sourcePreviouslyOutput = citationReferences.ContainsSource(citation.Source.ID);
			}
			return sourcePreviouslyOutput ? FormatShort(citationReferences, citation) : sFull;
		}


		/// <summary>
		/// citationFormatter is reused for every citation, so this citation's parts and app context
		/// must be set before FormatCustom reads them.
		/// </summary>
		private string FormatFull(CitationReferences citationReferences, Citation citation)
		{
			StringBuilder sb = new StringBuilder(kStringBuilderSize);
			SetParts(citation);
			SetAppContext(citation, _citationContext);
			citation.FormatCustom(sb, citationFormatter, PartsFormatType.Full);
			string s = sb.ToString();
			s = _textHandler.Format(_textDispatcher, s);
			return PrepareText(_oc, s);
		}


		/// <summary>
		/// Does nothing when the citation has no source or the source's formatter is not a
		/// FormatSourceWithTemplate.
		/// </summary>
		private static void SetAppContext(Citation citation, SourceFormatterContext context)
		{
			if (citation.Source != null)
			{
				SetAppContext(citation.Source, context);
			}
		}


		private static void SetAppContext(Source source, SourceFormatterContext context)
		{
			(source.Formatter as FormatSourceWithTemplate)?.Dispatcher.SetAppContext(context);
		}


		private string FormatShort(CitationReferences citationReferences, Citation citation)
		{
			StringBuilder sb = new StringBuilder(kStringBuilderSize);
			SetParts(citation);
			SetAppContext(citation, _citationContext);
			citation.FormatCustom(sb, citationFormatter, PartsFormatType.Short);
			string s = sb.ToString();
			s = _textHandler.Format(_textDispatcher, s);
			return PrepareText(_oc, s);
		}


		private void InitializeSourceFormatter(CalnoVia.Properties.PropertiesContext pc)
		{
			sourceFormatter = GetFormatter(pc, "sources.t-s-f", "sources.t-s-s", "Default Source Template");
		}


		/// <summary>
		/// Uses the source context and _sourceFormatType rather than the citation settings; raw
		/// text goes to sbTemp and the text handler writes the processed result into sb.
		/// PrepareText is not applied here.
		/// </summary>
		public void FormatSource(Source source, StringBuilder sb)
		{
			SetParts(source);
			SetAppContext(source, _sourceContext);
			StringBuilder sbTemp = new StringBuilder();
			source.FormatCustom(sbTemp, sourceFormatter, _sourceFormatType);
			_textHandler.Format(_textDispatcher, sb, sbTemp);
		}


		private FormatSourceWithTemplate GetFormatter(CalnoVia.Properties.PropertiesContext pc, string keyFull, string keyShort, string name)
		{
			string fullTemplate = pc.File.GetValueString(keyFull);
			string shortTemplate = pc.File.GetValueString(keyShort);
			return GetFormatter(fullTemplate, shortTemplate, name);
		}


		/// <summary>
		/// A non-empty full template is wrapped, so "[X]" becomes "&lt;[FullFootnote]|[X]&gt;"; a
		/// null or empty one is passed on unchanged. Every formatter shares _parser,
		/// _sourceDispatcher and _punctuationHandler.
		/// </summary>
		private FormatSourceWithTemplate GetFormatter(string fullTemplate, string shortTemplate, string name)
		{
			if (!string.IsNullOrEmpty(fullTemplate))
			{
				fullTemplate = "<[FullFootnote]|" + fullTemplate + ">";
			}

			return new FormatSourceWithTemplate(
				 _parser
				,_sourceDispatcher
				,null
				,fullTemplate
				,shortTemplate
				,""
				,name
			)
			{PunctuationHandler = _punctuationHandler};
		}


		/// <summary>
		/// The default group receives a CitationParts built from the citation. The repository group
		/// is written on every call, with null when there is no repository, so each call replaces
		/// what the previous item set.
		/// </summary>
		private void SetParts(Citation citation)
		{
			CitationParts citationParts = new CitationParts(citation);
			_ = citationFormatter.Dispatcher.SetParts("default", citationParts);
			if (citation.Repository != null)
			{
				_ = citationFormatter.Dispatcher.SetParts(kRepositoryPartGroup, citation.Repository.Parts);
			}
			else
			{
				_ = citationFormatter.Dispatcher.SetParts(kRepositoryPartGroup, null);
			}
		}


		private void SetParts(Source source)
		{
			_ = sourceFormatter.Dispatcher.SetParts("default", source.Parts);
			if (source.Repository != null)
			{
				_ = sourceFormatter.Dispatcher.SetParts(kRepositoryPartGroup, source.Repository.Parts);
			}
			else
			{
				_ = sourceFormatter.Dispatcher.SetParts(kRepositoryPartGroup, null);
			}
		}
		#endregion


		/// <summary>
		/// Only Family Historian and RootsMagic get a maker, each with a parser for that
		/// application and the date formatter context; any other application returns null.
		/// </summary>
		public static ISourceTemplateMaker GetSourceTemplateMaker(CalnoVia.Properties.PropertiesContext pc, string sourceApplication)
		{
			switch (sourceApplication)
			{
				case "Family Historian":
					return new CalnoVia.FamilyHistorian.SourceTemplateMaker(
						 ParserFactory.GetParser(pc.File, ParserContext.Source, sourceApplication)
						,OutputContext.GetDateFormatterContext(pc)
					);
				case "RootsMagic":
					return new CalnoVia.RootsMagic.SourceTemplateMaker(
						 ParserFactory.GetParser(pc.File, ParserContext.Source, sourceApplication)
						,OutputContext.GetDateFormatterContext(pc)
					);
			}
			return null;
		}


		#region Helper methods


		internal void SetSourceTemplate(string template, string name)
		{
			sourceFormatter = GetFormatter(template, "", name);
		}


		// These templates go into both slots
		internal void SetCitationTemplate(string fullTemplate, string name)
		{
			citationFormatter = GetFormatter(fullTemplate, fullTemplate, name);
			// Also forces full formatting whatever sources.citation-template said, and gives
			// FormatCitation a delegate even when the constructor skipped citation setup.
			formatWithCitation = new FormatWithCitation(FormatFull);
		}
		#endregion


		delegate string FormatWithCitation(CitationReferences citationReferences, Citation citation);

		private const string kSoftwareName = "GedSite";

		private readonly OutputContext _oc;
		private readonly IParser _parser;
		private readonly IPunctuationHandler _punctuationHandler;
		private readonly IVariableDispatcher _sourceDispatcher;
		private readonly IVariableDispatcher _textDispatcher;
		private readonly ITextHandler _textHandler;
		private readonly SourceFormatterContext _citationContext;
		private readonly SourceFormatterContext _sourceContext;
		private readonly PartsFormatType _sourceFormatType;
		private FormatWithCitation formatWithCitation;
		private FormatSourceWithTemplate citationFormatter;
		private FormatSourceWithTemplate sourceFormatter;
	}
}
