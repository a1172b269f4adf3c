/*
 * Writes a superscript note reference for one citation of the tag being formatted, chosen by the
 * key in the variable's parameters. The constructor stores the key. Emit finds the first citation
 * whose "@LCIT" part equals that key, registers it with the page's citation references through
 * PersonEntryCitation.Add, and wraps the returned reference in <sup> tags.
 */
using System;
using System.Linq;
using System.Text;
using CalnoVia.VariableFormatter;
using CalnoVia.Genealogy;
using CalnoVia.Text;

namespace GedSite.Variables
{
	internal sealed class LinkedCitationHandler : IVariableHandler
	{
		private readonly string _citationKey;

		public LinkedCitationHandler(FormatterContext context, string parameters)
		{
			Handler = this;

			(_citationKey, string _, int _) = parameters.SplitAt(':');
		}

		#region IVariableHandler Members

		public IVariableHandler Handler { get; }

		public bool IncludePrefix { get; set; }

		public bool Emit(FormatterContext context, string parameters)
		{
			OutputContext outputContext = (context.AppContext as VariableContext).OutputContext;
			Tag tag = outputContext.SentenceDispatcher.VariableContext.Tag;
			if (tag?.Citations == null)
			{
				// A missing tag or citation list writes nothing but still reports success, as
				// every other exit of Emit does.
				return true;
			}

			// Find the citation with specifed ID.
			Citation citation = FindCitation(tag.Citations);
			if (citation == null)
			{
				return true;
			}

			CitationReferences citationReferences = outputContext.CitationReferences;
			if (citationReferences != null)
			{
				// Add to page notes.
				string reference = PersonEntryCitation.Add(outputContext, citationReferences, citation);

				// Output citation.
				if (!reference.IsNullOrEmpty())
				{
					context.StringBuilder.Append("<sup>").Append(reference).Append("</sup>");
				}
			}

			return true;
		}

		private Citation FindCitation(Citations citations)
		{
			for (int i = 0; i < citations.Count; i++)
			{
				Citation citation = citations[i];
				if (citation.Parts["@LCIT"].Equals(_citationKey))
				{
					return citation;
				}
			}

			return null;
		}

		#endregion
	}
}
