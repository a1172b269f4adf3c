/*
 * Builds the record for a subject's name by collecting citation references from the name's
 * citations. When the name memo holds a non-empty Note, it formats that note, strips its signal
 * characters and adds it as one more reference. Prefix starts empty and hidden, but later code can
 * change both.
 */
using CalnoVia.Genealogy;
using CalnoVia.Text;

namespace GedSite;

public sealed class FormatDataSubjectName : IFormatData
{
	public FormatDataRecordType RecordType { get; private set; }

	public IReadOnlyList<FormatDataCitationReference> CitationReferences { get; private set; }

	public string Prefix { get; set; }

	public bool ShowPrefix { get; set; }

	public FormatDataSubjectName(OutputContext outputContext, PersonEntrySubject subject)
	{
		RecordType = FormatDataRecordType.SubjectName;

		List<FormatDataCitationReference> citationReferences = FormatDataCitationReference.GetCitationReferences(outputContext, subject, subject.Person.Name.Citations);

		string? nameNote = subject.Person.Name.Memo["Note"];

		if (!string.IsNullOrEmpty(nameNote))
		{
			nameNote = outputContext.SentenceDispatcher.TextHandler.Format(outputContext.SentenceDispatcher, nameNote);
			nameNote = EndOfSentence.RemoveSignalCharacters(nameNote, 0, true, true)!;
			FormatDataCitationReference thisCitation = FormatDataCitationReference.GetCitationReference(outputContext, subject, nameNote);
			// Because it is appended after the name's own citations, the note reference is always
			// the last entry.
			citationReferences.Add(thisCitation);
		}

		CitationReferences = citationReferences;
		Prefix = "";
		ShowPrefix = false;
	}
}
