/*
 * Chooses the parser and the variable dispatcher used to format text, keyed by the parsing context
 * and the name of the application the data came from. For the sentence contexts, GetParser reads
 * note and sentence switches from the property file and passes them to GetParserForSentences;
 * other contexts get a fixed parser per application. GetDispatcher builds a VariableDispatcher
 * with tag-sentence and other handlers for text contexts, adding TMG handlers for "TMG Project"
 * data, and hands Source and Citation contexts to GetDispatcherForSources. GetContinuationVariable
 * gives the continuation marker for "TMG Project" data.
 */
using System;
using CalnoVia.FamilyHistorian;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.RootsMagic;
using CalnoVia.TMG;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
	internal static class ParserFactory
	{
		public static Parser GetParser(PropertyFile file, ParserContext context, string sourceApplication)
		{
			switch (context)
			{
				case ParserContext.Default:
					return new Parser();
				case ParserContext.GlobalSentence:
					{
						// Both switches default to false when the property file lacks them.
						bool addNoteTokens = file.GetValueBoolean("notes.add-note-to-global-sentence", false);
						bool useGlobalSentences = file.GetValueBoolean("database.use-global-sentence", false);

						return GetParserForGlobalSentences(sourceApplication, file, useGlobalSentences, addNoteTokens);
					}
				case ParserContext.LocalSentence:
					{
						bool addNoteTokens = file.GetValueBoolean("notes.add-note-to-local-sentence", false);
						bool useLocalSentences = file.GetValueBoolean("database.use-local-sentence", false);

						return GetParserForLocalSentences(sourceApplication, file, useLocalSentences, addNoteTokens);
					}
				case ParserContext.TestSentence:
					{
						// Test sentences reuse the local-sentence note setting but force sentence
						// parsing on, so database.use-local-sentence has no effect here.
						bool addNoteTokens = file.GetValueBoolean("notes.add-note-to-local-sentence", false);

						return GetParserForLocalSentences(sourceApplication, file, true, addNoteTokens);
					}
				case ParserContext.InputText:
					return GetParserForInputText();
				case ParserContext.TagText:
					return GetParserForTagText(sourceApplication);
				case ParserContext.Source:
				case ParserContext.Citation:
					return GetParserForSources(sourceApplication);
				default:
					// Any other context value is rejected with an ArgumentException.
					throw new ArgumentException(kUnrecognizedParserContext);
			}
		}

		private static Parser GetParserForGlobalSentences(string sourceApplication, PropertyFile file, bool useGlobalSentences, bool addNoteTokens)
		{
			return GetParserForSentences(sourceApplication, file, useGlobalSentences, addNoteTokens);
		}

		private static Parser GetParserForLocalSentences(string sourceApplication, PropertyFile file, bool useLocalSentences, bool addNoteTokens)
		{
			return GetParserForSentences(sourceApplication, file, useLocalSentences, addNoteTokens);
		}

		private static Parser GetParserForSentences(string sourceApplication, PropertyFile file, bool useSentences, bool addNoteTokens)
		{
			// "TMG Project" is checked before useSentences, so it gets a TmgParser even when
			// sentences are switched off.
			if (sourceApplication.Equals("TMG Project"))
			{
				return new TmgParser(addNoteTokens);
			}
			else if (useSentences)
			{
				switch (sourceApplication)
				{
					case "Family Historian":
						return new FamilyHistorianParser(addNoteTokens);
					case "Legacy":
						return new LegacyParser(addNoteTokens);
					case "RootsMagic":
						return new RootsMagicParser(addNoteTokens, file.GetValueString("rootsmagic.append-note"));
					case "rootstrust":
						return new RootsTrustParser(addNoteTokens);
					default:
						// With sentences on, an application name not listed here falls back to the
						// base Parser.
						return new Parser();
				}
			}

			// With sentences off, any other application yields null, so GetParser can return null
			// for the sentence contexts and callers must handle that.
			return null;
		}

		private static Parser GetParserForInputText()
		{
			return new Parser();
		}

		private static Parser GetParserForTagText(string sourceApplication)
		{
			// Only "TMG Project" tag text gets a special parser: a TmgParser built with both flags
			// false and AddStop cleared.
			if (sourceApplication.Equals("TMG Project"))
			{
				TmgParser tmgParser = new TmgParser(false, false);
				tmgParser.AddStop = false;
				return tmgParser;
			}

			return new Parser();
		}

		private static Parser GetParserForSources(string sourceApplication)
		{
			switch (sourceApplication)
			{
				case "Family Historian":
					return new FamilyHistorianParser(false) { IsSourceTemplate = true };
				case "RootsMagic":
					// The sentence parser takes its second argument from rootsmagic.append-note,
					// but the source parser passes the fixed value "by-subject-type" and also gets
					// a RootsMagicSwitchParser.
					RootsMagicParser parser = new RootsMagicParser(false, "by-subject-type");
					parser.IsSourceTemplate = true;
					parser.SwitchVariableParser = new RootsMagicSwitchParser();
					return parser;
				default:
					return new Parser();
			}
		}

		private const string kUnrecognizedParserContext = "Unrecognized ParserContext";

		public static IVariableDispatcher GetDispatcher(OutputContext outputContext, ParserContext context, string sourceApplication)
		{
			// This overload uses the source application as the text application too.
			return GetDispatcherInt(outputContext, context, sourceApplication, sourceApplication);
		}

		public static IVariableDispatcher GetDispatcher(OutputContext outputContext, ParserContext context, string sourceApplication, string textApplication)
		{
			return GetDispatcherInt(outputContext, context, sourceApplication, textApplication);
		}

		/// <summary>
		/// sourceApplication picks the handler set, and textApplication is used only on the Source
		/// and Citation path; for text contexts the text handler comes from sourceApplication. The
		/// two branches differ only in the TmgDispatcher.RegisterTmgHandlers call, and the named
		/// applications in the second branch share its default path.
		/// </summary>
		private static IVariableDispatcher GetDispatcherInt(OutputContext outputContext, ParserContext context, string sourceApplication, string textApplication)
		{
			switch (sourceApplication)
			{
				case "TMG Project":
					switch (context)
					{
						case ParserContext.Default:
						case ParserContext.GlobalSentence:
						case ParserContext.LocalSentence:
						case ParserContext.TestSentence:
						case ParserContext.InputText:
						case ParserContext.TagText:
							{
								VariableDispatcher variableDispatcher = new VariableDispatcher(outputContext);
								variableDispatcher.RegisterTagSentenceHandlers("outputContext");
								variableDispatcher.RegisterOtherHandlers("outputContext");
								TmgDispatcher.RegisterTmgHandlers(variableDispatcher);
								variableDispatcher.TextHandler = TextHandlerFactory.GetTextHandler(outputContext, sourceApplication);

								return variableDispatcher;
							}
						case ParserContext.Source:
						case ParserContext.Citation:
							return GetDispatcherForSources(outputContext, sourceApplication, textApplication);

						default:
							throw new ArgumentException(kUnrecognizedParserContext);
					}

				case "Family Historian":
				case "Legacy":
				case "RootsMagic":
				case "rootstrust":
				default:
					switch (context)
					{
						case ParserContext.Default:
						case ParserContext.GlobalSentence:
						case ParserContext.LocalSentence:
						case ParserContext.TestSentence:
						case ParserContext.InputText:
						case ParserContext.TagText:
							{
								VariableDispatcher variableDispatcher = new VariableDispatcher(outputContext);
								variableDispatcher.RegisterTagSentenceHandlers("outputContext");
								variableDispatcher.RegisterOtherHandlers("outputContext");
								variableDispatcher.TextHandler = TextHandlerFactory.GetTextHandler(outputContext, sourceApplication);

								return variableDispatcher;
							}
						case ParserContext.Source:
						case ParserContext.Citation:
							return GetDispatcherForSources(outputContext, sourceApplication, textApplication);
						default:
							throw new ArgumentException(kUnrecognizedParserContext);
					}
			}
		}

		/// <summary>
		/// Each dispatcher here takes its text handler from textApplication rather than
		/// sourceApplication, so the two can differ.
		/// </summary>
		private static IVariableDispatcher GetDispatcherForSources(OutputContext outputContext, string sourceApplication, string textApplication)
		{
			switch (sourceApplication)
			{
				case "TMG":
					// The unknown-format string comes from the strings-tmg.unknown-format
					// property, and "stop" is registered after the standard handlers.
					TmgDispatcher tmgDispatcher = new TmgDispatcher { UnknownFormat = outputContext.PropertiesContext.GetStringsValue("strings-tmg.unknown-format") };
					tmgDispatcher.RegisterHandlers();
					tmgDispatcher.RegisterHandler("stop", typeof(EndPunctuationHandler));
					tmgDispatcher.TextHandler = TextHandlerFactory.GetTextHandler(outputContext, textApplication);
					return tmgDispatcher;
				case "Family Historian":
					CalnoVia.FamilyHistorian.SourceDispatcher sourceDispatcher = new CalnoVia.FamilyHistorian.SourceDispatcher(outputContext) { UsePartHandler = true, TextHandler = TextHandlerFactory.GetTextHandler(outputContext, textApplication) };
					sourceDispatcher.RegisterHandlers();
					return sourceDispatcher;
				case "RootsMagic":
					CalnoVia.RootsMagic.SourceDispatcher rootsMagicDispatcher = new CalnoVia.RootsMagic.SourceDispatcher(outputContext) { UsePartHandler = true, TextHandler = TextHandlerFactory.GetTextHandler(outputContext, textApplication) };
					rootsMagicDispatcher.RegisterHandlers();
					return rootsMagicDispatcher;
				case "Legacy":
				case "rootstrust":
				default:
					// The fallback registers the other handlers with part handling on, but not the
					// tag-sentence handlers used for text contexts.
					VariableDispatcher variableDispatcher = new VariableDispatcher(outputContext) { UsePartHandler = true };
					variableDispatcher.RegisterOtherHandlers("outputContext");
					variableDispatcher.TextHandler = TextHandlerFactory.GetTextHandler(outputContext, textApplication);
					return variableDispatcher;
			}
		}

		public static string GetContinuationVariable(string sourceApplication)
		{
			// Only "TMG Project" has a continuation marker; every other application gets an empty
			// string.
			if (sourceApplication == "TMG Project")
			{
				return "[+]";
			}

			return string.Empty;
		}
	}
}
