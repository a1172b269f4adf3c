/*
 * Turns citations into numbered reference links and records each one in a citation reference set.
 * The Add overloads format a citation through the source templates and register it with the
 * subject's, the output context's or a given reference set to get its number. They then write
 * links built by GetLink between the opening and closing text. The link, open, separator and close
 * formats are static and shared by every caller, so changing them affects all later output. Where
 * the template text is checked, an empty result gets no number and no link.
 */
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.Text;


namespace GedSite
{
	/// <summary>
	/// The PersonEntryCitation class.
	/// </summary>
	internal class PersonEntryCitation
	{
		/// <summary>
		/// Used with string.Format: {0} is the target anchor and {1} is the reference number.
		/// </summary>
		public static string CitationLinkFormat
		{
			get { return s_CitationLinkFormat; }
			set { s_CitationLinkFormat = value; }
		}


		public static string ReferencesOpen
		{
			get { return s_ReferencesOpen; }
			set { s_ReferencesOpen = value; }
		}


		public static string ReferenceSeparator
		{
			get { return s_ReferenceSeparator; }
			set { s_ReferenceSeparator = value; }
		}


		public static string ReferencesClose
		{
			get { return s_ReferencesClose; }
			set { s_ReferencesClose = value; }
		}


		public static void Add(OutputContext outputContext, PersonEntrySubject subject, Tag tag, StringBuilder sb)
		{
			// When citations are turned off, nothing is registered or written.
			if (!outputContext.ShowCitations)
				return;

			int count = tag.Citations.Count;
			if (count == 0)
				return;

			int[] referenceNumbers = new int[count];
			int j = 0;
			foreach (Citation citation in tag.Citations)
			{
				int referenceNumber = Add(outputContext, subject, citation);
				if (referenceNumber >= 0)
				{
					// Kept numbers are packed at the front of the array, and j counts them.
					// Citations returning -1 are skipped, so the array may be only partly filled.
					referenceNumbers[j++] = referenceNumber;
				}
			}

			count = j;
			if (count == 0)
				return;

			// With the default formats, numbers 3 and 5 for person 12 give links to i12.3 and
			// i12.5 showing 3 and 5, separated by a comma and wrapped in sup.
			sb.Append(s_ReferencesOpen);
			for (j = 0; j < count; j++)
			{
				if (j > 0)
				{
					sb.Append(s_ReferenceSeparator);
				}
				sb.Append(GetLink(subject.Person.ID, referenceNumbers[j]));
			}
			sb.Append(s_ReferencesClose);
		}


		public static void Add(OutputContext outputContext, Person subject, Tag tag, StringBuilder sb)
		{
			if (!outputContext.ShowCitations)
				return;

			int count = tag.Citations.Count;
			if (count == 0)
				return;

			int[] referenceNumbers = new int[count];
			int j = 0;
			foreach (Citation citation in tag.Citations)
			{
				// Unlike the overload above, this one registers in the output context's shared
				// reference set rather than a subject's, while the link targets still use the
				// person's ID.
				int referenceNumber = Add(outputContext, citation);
				if (referenceNumber >= 0)
				{
					referenceNumbers[j++] = referenceNumber;
				}
			}

			count = j;
			if (count == 0)
				return;

			sb.Append(s_ReferencesOpen);
			for (j = 0; j < count; j++)
			{
				if (j > 0)
				{
					sb.Append(s_ReferenceSeparator);
				}
				sb.Append(GetLink(subject.ID, referenceNumbers[j]));
			}
			sb.Append(s_ReferencesClose);
		}


		public static string Add(OutputContext outputContext, PersonEntrySubject subject, Tag tag)
		{
			if (!outputContext.ShowCitations)
				return string.Empty;
			
			// Shares the counting and link output of AddWithWrapper, using the superscript open
			// and close as the wrapper.
			return AddWithWrapper(outputContext, subject, tag.Citations, s_ReferencesOpen, s_ReferencesClose);
		}


		private static string AddWithWrapper
		(
			OutputContext		outputContext,
			PersonEntrySubject	subject,
			Citations			citations,
			string				open,
			string				close)
		{
			int count = citations.Count;
			if (count == 0)
				return string.Empty;

			int[] referenceNumbers = new int[count];
			int filled = 0;
			for (int j = 0; j < count; j++)
			{
				if (Add(outputContext, subject, citations[j]) >= 0)
				{
					referenceNumbers[filled++] = Add(outputContext, subject, citations[j]);
				}
			}

			count = filled;
			if (count == 0)
				return string.Empty;

			StringBuilder sb = new StringBuilder();
			sb.Append(open);
			for (int j = 0; j < count; j++)
			{
				if (j > 0)
				{
					sb.Append(s_ReferenceSeparator);
				}
				sb.Append(GetLink(subject.Person.ID, referenceNumbers[j]));
			}
			sb.Append(close);
			return sb.ToString();
		}


		public static string AddPlain(OutputContext outputContext, PersonEntrySubject subject, Tag tag)
		{
			if (!outputContext.ShowCitations)
				return string.Empty;

			// Works like Add but with no wrapper, giving only the links and separators.
			return AddWithWrapper(outputContext, subject, tag.Citations, string.Empty, string.Empty);
		}


		public static void Add
		(
			OutputContext			outputContext,
			CitationReferences	citationReferences,
			int						sourceID,
			string					text,
			StringBuilder		sb
		)	
		{
			Source source = null;
			// A negative source ID builds a citation with no source.
			if (sourceID >= 0)
			{
				source = Database.Sources.GetItemOrNull(sourceID);
			}

			Citation citation = new Citation(source);
			// The same text goes into both the CD and Page parts of the new citation.
			citation.Parts["CD"] = text;
			citation.Parts["Page"] = text;

			string templateText = outputContext.SourceTemplates.FormatCitation(citationReferences, citation);
			// This path does not test the template text for emptiness before registering it.
			int value = citationReferences.AddReference(citation, templateText);
			// The link is placed between a U+0002 character before the opening text and a U+0001
			// character after the closing text.
			sb.Append('\u0002').Append(s_ReferencesOpen);
			// The target is chosen in this order: the current subject's ID, then a citation
			// context ID other than -1, and otherwise the reference set's own c target.
			if (outputContext.Subject != null)
				sb.Append(GetLink(outputContext.Subject.ID, value));
			else if (outputContext.CitationContextId != -1)
				sb.Append(GetLink(outputContext.CitationContextId, value));
			else
				sb.Append(GetLink(citationReferences, value));
			sb.Append(s_ReferencesClose).Append('\u0001');
		}


		public static string Add
		(
			OutputContext			outputContext,
			CitationReferences	citationReferences,
			Citation			citation
		)
		{
			string templateText = outputContext.SourceTemplates.FormatCitation(citationReferences, citation);
			int value = citationReferences.AddReference(citation, templateText);
			if (outputContext.Subject != null)
				return GetLink(outputContext.Subject.ID, value);
			else if (outputContext.CitationContextId != -1)
				return GetLink(outputContext.CitationContextId, value);
			else
				return GetLink(citationReferences, value);
		}


		public static int Add(OutputContext outputContext, PersonEntrySubject subject, Citation citation)
		{
			string templateText = outputContext.SourceTemplates.FormatCitation(subject.CitationReferences, citation);
			// An empty template result returns -1, which the callers above treat as no reference.
			if (templateText.IsNullOrEmpty())
				return -1;

			return subject.CitationReferences.AddReference(citation, templateText);
		}


		public static int Add(OutputContext outputContext, Citation citation)
		{
			string templateText = outputContext.SourceTemplates.FormatCitation(outputContext.CitationReferences, citation);
			if (templateText.IsNullOrEmpty())
				return -1;

			return outputContext.CitationReferences.AddReference(citation, templateText);
		}


		public static int Add(OutputContext outputContext, PersonEntrySubject subject, string text)
		{
			text = SourceTemplates.PrepareText(outputContext, text);
			return subject.CitationReferences.AddReference(text);
		}


		public static string GetLink(int subjectID, int referenceNumber)
		{
			// For example, subject 12 and reference 3 with the default format give a link to
			// #i12.3 showing 3.
			return string.Format(s_CitationLinkFormat, GetTarget(subjectID, referenceNumber), referenceNumber.ToString(kDecimalFormat));
		}


		public static string GetTarget(int subjectID, int referenceNumber)
		{
			return string.Format("i{0}.{1}", subjectID.ToString(kDecimalFormat), referenceNumber.ToString(kDecimalFormat));
		}


		public static string GetLink(CitationReferences references, int referenceNumber)
		{
			return string.Format(s_CitationLinkFormat, GetTarget(references, referenceNumber), referenceNumber.ToString(kDecimalFormat));
		}


		public static string GetTarget(CitationReferences references, int referenceNumber)
		{
			// Set 4 and reference 2 give c4.2, which keeps these targets apart from the
			// person-based i targets.
			return string.Format("c{0}.{1}", references.SetNumber.ToString(kDecimalFormat), referenceNumber.ToString(kDecimalFormat));
		}


		private static string s_CitationLinkFormat	= @"<a href=""#{0}"">{1}</a>";
		private static string s_ReferencesOpen		= "<sup>";
		private static string s_ReferenceSeparator	= ",";
		private static string s_ReferencesClose		= "</sup>";

		/// <summary>
		/// The d format writes plain integers with no group separators.
		/// </summary>
		private const string kDecimalFormat = "d";
	}
}
